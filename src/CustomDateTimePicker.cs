using System;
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

         /// <summary>
         /// Mono's picker raises only ValueChanged on a new value; TextChanged is raised too, so
         /// the handlers of its text run.
         /// </summary>
         protected override void OnValueChanged(EventArgs eventargs)
         {
             base.OnValueChanged(eventargs);
             OnTextChanged(eventargs);
         }
    }
}
