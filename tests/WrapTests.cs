/*
 * Checks, on a real Lua state, that the four registered wraps each give an empty class table under
 * CS.DG.Tweening, one whose call raises its constructor error, and a registry metatable that
 * resolves no members.
 */
using KeraLua;
using XLua.CSObjectWrap;
using Xunit;

public class WrapTests
{
    private static readonly string[] Names = { "ShortcutExtensions", "ShortcutExtensions43", "ShortcutExtensions46", "ShortcutExtensions50" };

    // A state with all four wraps registered, as the host does; the chunk's results are checked.
    private static string Run(string chunk)
    {
        using Lua lua = new Lua();
        DGTweeningShortcutExtensionsWrap.__Register(lua.Handle);
        DGTweeningShortcutExtensions43Wrap.__Register(lua.Handle);
        DGTweeningShortcutExtensions46Wrap.__Register(lua.Handle);
        DGTweeningShortcutExtensions50Wrap.__Register(lua.Handle);
        Assert.Equal(0, lua.GetTop());
        // DoString returns true on failure, leaving the error message on top, which becomes the
        // assertion's text.
        Assert.False(lua.DoString(chunk), lua.ToString(-1));
        return lua.ToString(-1);
    }

    [Fact]
    public void EachClassIsATableWithNoMembers()
    {
        foreach (string name in Names)
        {
            Assert.Equal("table nil", Run($"local c = CS.DG.Tweening.{name} return type(c) .. ' ' .. tostring(next(c))"));
        }
    }

    [Fact]
    public void CallingEachClassRaisesItsConstructorError()
    {
        foreach (string name in Names)
        {
            // The message carries no position prefix because the guard rethrows with error(msg,
            // 0).
            Assert.Equal($"DG.Tweening.{name} does not have a constructor!", Run($"return select(2, pcall(CS.DG.Tweening.{name}))"));
        }
    }

    [Fact]
    public void ObjectsOfEachTypeHaveNoMembers()
    {
        foreach (string name in Names)
        {
            // The doubled braces produce an empty table; indexing DOMove falls through empty
            // method and getter tables to nil.
            Assert.Equal("table nil", Run($"local mt = debug.getregistry()['DG.Tweening.{name}'] return type(mt) .. ' ' .. tostring(setmetatable({{}}, mt).DOMove)"));
        }
    }
}
