// Stand-in for Syncfusion's Syncfusion.IO.NewLineStyle: the line ends an EditControl writes.
namespace Syncfusion.IO
{
    public enum NewLineStyle
    {
        /// <summary>Keep the line ends the loaded file had (CR LF for a new file).</summary>
        Control,
        Windows,
        Unix,
        Mac
    }
}
