/*
 * Embeds Office's ribbon control size enum, tied to the Office type by its TypeIdentifier's scope
 * and name.
 */
namespace Microsoft.Office.Core
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.RibbonControlSize")]
    public enum RibbonControlSize
    {
        RibbonControlSizeRegular,
        RibbonControlSizeLarge
    }
}
