// Stand-in for the enums of Apple's QuickTime ActiveX control type library (Windows-only COM):
// only the members that ID3Lib uses.
namespace QTOControlLib
{
    public enum QTFullScreenSizingModeEnum
    {
        qtFullScreenStretch
    }

    public enum QTSizingModeEnum
    {
        mvAspect
    }
}
