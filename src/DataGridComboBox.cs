/*
 * A ComboBox that makes its protected DataManager, the CurrencyManager of its bound list, readable
 * from outside.
 */
using System.Windows.Forms;

namespace Calculator
{
    public class DataGridComboBox : ComboBox
    {
        public DataGridComboBox() : base() { ;} 

        public CurrencyManager ComboBoxCurrencyManager
        {
            get 
            { 
                return DataManager;    
            }
        }


    }
}
