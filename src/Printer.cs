/*
 * Prints a string on one page. Print stores the text, lets the user pick a printer in a dialog
 * and, on OK, keeps its settings and calls Printing. Printing then builds a document whose page
 * handler draws the stored text with the stored font.
 */
using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Drawing;
namespace Calculator
{
    public class Printer
    {
        Font printFont;
        string page;
        PrinterSettings settings;

        public void Print(string str)
        {
            page = str;
            PrintDocument pd = new PrintDocument();
            PrintDialog pdl = new PrintDialog();
            pdl.AllowSomePages = true;
            pdl.ShowHelp = true;
            pdl.Document = pd;
            // Cancelling the dialog prints nothing and leaves earlier settings unchanged.
            if (pdl.ShowDialog() != DialogResult.OK)
                return;
            settings = pdl.PrinterSettings;
            Printing();

        }

        private void printDoc_PrintPage(object sender, PrintPageEventArgs ev)
        {
            float yPos = 0;
            int count = 0;
            float leftMargin = ev.MarginBounds.Left;
            float topMargin = ev.MarginBounds.Top;
            string nextPage = null;


            // count is always 0 here, so yPos equals topMargin and the whole string starts at the
            // top-left margin corner.
            yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
            ev.Graphics.DrawString(page, printFont, Brushes.Black, leftMargin, yPos, new StringFormat());

            // nextPage is never assigned, so HasMorePages is false and output stops after one
            // page.
            if (nextPage != null)
                ev.HasMorePages = true;
            else
                ev.HasMorePages = false;
        }     

        public void Printing()
        {
            try
            {
                printFont = new Font("宋体", 10);
                PrintDocument printDoc = new PrintDocument();
                // If Print has not stored settings, the document keeps its default printer
                // settings.
                if (settings != null)
                    printDoc.PrinterSettings = settings;
                printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
                printDoc.Print();
                printDoc.Dispose();
                printFont.Dispose();
            }
            catch (System.Exception ex)
            {
                // Printing failures are shown to the user instead of propagating.
                MessageBox.Show(ex.Message);
            }

        }
    }

}
