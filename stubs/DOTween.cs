// Stand-in for DOTween: its four shortcut classes, with none of their members, since the wraps register none.
namespace DG.Tweening
{
    public static class ShortcutExtensions { }

    public static class ShortcutExtensions43 { }

    public static class ShortcutExtensions46 { }

    public static class ShortcutExtensions50 { }
}
