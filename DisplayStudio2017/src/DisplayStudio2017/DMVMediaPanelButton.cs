using System;
using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Button of one media folder in the panel editor; a click raises WasClicked.
    /// </summary>
    public class DMVMediaPanelButton : Button
    {
        public event EventHandler<EventArgs> WasClicked;

        public string Path { get; set; }
        public int Type { get; set; }

        public new string Name
        {
            get { return base.Name; }
            set
            {
                base.Name = value;
                Text = value;
            }
        }

        public DMVMediaPanelButton()
        {
            AutoSize = true;
            Click += (s, e) => WasClicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
