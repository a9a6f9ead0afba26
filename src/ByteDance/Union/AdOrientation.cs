/*
 * Ad screen orientation values: vertical is zero and horizontal is one.
 */
namespace ByteDance.Union
{
    public enum AdOrientation
    {
        Vertical = 0,       //竖屏
        Horizontal = 1      //横屏
    }
}
