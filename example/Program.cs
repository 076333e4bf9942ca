// Plays the Lua host's part: opens a Lua state, registers the four wraps on it and runs the Lua file named first.
using KeraLua;
using System;
using XLua.CSObjectWrap;

using Lua lua = new Lua();
DGTweeningShortcutExtensionsWrap.__Register(lua.Handle);
DGTweeningShortcutExtensions43Wrap.__Register(lua.Handle);
DGTweeningShortcutExtensions46Wrap.__Register(lua.Handle);
DGTweeningShortcutExtensions50Wrap.__Register(lua.Handle);
if (lua.DoFile(args[0]))
{
    Console.Error.WriteLine(lua.ToString(-1));
    return 1;
}
return 0;
