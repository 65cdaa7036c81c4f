using System.Windows.Forms;

namespace Calculator
{
     public class CustomDateTimePicker : DateTimePicker
    {
         public CustomDateTimePicker():base()
         {
             Format = DateTimePickerFormat.Short;
         }

         /// <summary>
         /// Skips the base class's parent key-preview step and handles keys in the picker itself.
         /// </summary>
         protected override bool ProcessKeyMessage(ref Message m)
         {
             return ProcessKeyEventArgs(ref m);
         }
    }
}
