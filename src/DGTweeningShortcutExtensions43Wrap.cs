/*
 * Registers ShortcutExtensions43 with a Lua state as a class with no instance members, whose Lua
 * constructor always raises an error.
 */
using DG.Tweening;
using System;
using UnityEngine;
using XLua;

namespace XLua.CSObjectWrap
{
    public class DGTweeningShortcutExtensions43Wrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(ShortcutExtensions43);
            // Zero counts here and nulls in the End call leave the instance side empty.
            Utils.BeginObjectRegister(type, L, objectTranslator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(type, L, objectTranslator, null, null, null, null, null);
            Utils.BeginClassRegister(type, L, new XLua.LuaDLL.lua_CSFunction(__CreateInstance), 1, 0, 0);
            Utils.EndClassRegister(type, L, objectTranslator);
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(IntPtr L)
        {
            // luaL_error raises the Lua error, so no object is ever built.
            return XLua.LuaDLL.Lua.luaL_error(L, "DG.Tweening.ShortcutExtensions43 does not have a constructor!");
        }
    }
}
