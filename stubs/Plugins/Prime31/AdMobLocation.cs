// Stand-in for Prime31's AdMobLocation: where a banner sits. Callers cast ints to it, so the
// order is fixed (BottomCenter = 5).
namespace Prime31
{
    public enum AdMobLocation
    {
        TopLeft,
        TopCenter,
        TopRight,
        Centered,
        BottomLeft,
        BottomCenter,
        BottomRight
    }
}
