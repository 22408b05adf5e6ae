using System.Windows.Forms;

namespace DisplayStudio2017
{
    /// <summary>
    /// Tab control whose tabs MainForm reorders by dragging (see GetTabIndex).
    /// </summary>
    public class TabControlReorder : TabControl
    {
    }

    /// <summary>
    /// The sequencer's tab control, reordered the same way.
    /// </summary>
    public class TabControlSequencer : TabControlReorder
    {
    }

    /// <summary>
    /// The sequencer tab page of the project tab control.
    /// </summary>
    public class TabPageCaptionDisplay : TabPage
    {
    }

    /// <summary>
    /// The flow panel that holds the sequences.
    /// </summary>
    public class FlowLayoutPanelSequencer : FlowLayoutPanel
    {
    }
}
