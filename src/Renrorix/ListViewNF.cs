/*
 * ListView with double-buffered painting that also turns on notify messages and passes all but
 * message 20 on to the base notification handler.
 */
using System.Windows.Forms;

namespace Renrorix
{
    public class ListViewNF : ListView
    {
        public ListViewNF()
        {
            base.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            base.SetStyle(ControlStyles.EnableNotifyMessage, true);
        }

        protected override void OnNotifyMessage(Message m)
        {
            if (m.Msg != 20)
            {
                base.OnNotifyMessage(m);
            }
        }
    }
}
