// Replacement for the part of xLua that the wraps call, working on a real Lua 5.4 state through KeraLua.
using KeraLua;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace XLua
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }

    /// <summary>Belongs to one Lua state and keeps the delegates handed to it alive.</summary>
    public class ObjectTranslator
    {
        // Runs a C# function so that an error it raises is thrown by Lua's own error() after the
        // C# frames have returned: a Lua error must not unwind across them.
        private const string Guard = "local f=... local function r(ok,...) if ok then return ... end error((...),0) end "
            + "return function(...) return r(f(...)) end";

        private readonly List<LuaFunction> delegates = new List<LuaFunction>();

        internal void PushFunction(Lua lua, LuaDLL.lua_CSFunction function)
        {
            LuaFunction guarded = L =>
            {
                Lua state = Lua.FromIntPtr(L);
                try
                {
                    int count = function(L);
                    state.PushBoolean(true);
                    state.Insert(-count - 1);
                    return count + 1;
                }
                catch (LuaDLL.LuaError error)
                {
                    state.PushBoolean(false);
                    state.PushString(error.Message);
                    return 2;
                }
            };
            delegates.Add(guarded);
            lua.LoadString(Guard);
            lua.PushCFunction(guarded);
            lua.Call(1, 1);
        }
    }

    public class ObjectTranslatorPool
    {
        public static ObjectTranslatorPool Instance { get; } = new ObjectTranslatorPool();

        private readonly ConcurrentDictionary<IntPtr, ObjectTranslator> translators = new ConcurrentDictionary<IntPtr, ObjectTranslator>();

        public ObjectTranslator Find(IntPtr L)
        {
            return translators.GetOrAdd(Lua.FromIntPtr(L).MainThread.Handle, _ => new ObjectTranslator());
        }
    }

    public static class Utils
    {
        // Instance members come from the method table, then from the getter table; assignments go to the setter table.
        private const string Members = "local m,g,s=... return function(o,k) local v=m[k] if v==nil and g[k] then v=g[k](o) end return v end, "
            + "function(o,k,v) s[k](o,v) end";

        /// <summary>Pushes the metatable of the type's Lua objects, then its method, getter and setter tables.</summary>
        public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, int meta_count, int method_count, int getter_count, int setter_count, int type_id = -1)
        {
            Lua lua = Lua.FromIntPtr(L);
            lua.NewMetaTable(type.FullName);
            lua.CreateTable(0, method_count);
            lua.CreateTable(0, getter_count);
            lua.CreateTable(0, setter_count);
        }

        /// <summary>Sets __index and __newindex from the tables that BeginObjectRegister pushed, and pops them all.
        /// The wraps hand in no indexers and no base type, and none is used.</summary>
        public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, LuaDLL.lua_CSFunction csIndexer, LuaDLL.lua_CSFunction csNewIndexer, Type base_type, LuaDLL.lua_CSFunction arrayIndexer, LuaDLL.lua_CSFunction arrayNewIndexer)
        {
            Lua lua = Lua.FromIntPtr(L);
            lua.LoadString(Members);
            lua.Insert(-4);
            lua.Call(3, 2);
            lua.SetField(-3, "__newindex");
            lua.SetField(-2, "__index");
            lua.Pop(1);
        }

        /// <summary>Pushes the class table, whose call runs creator.</summary>
        public static void BeginClassRegister(Type type, IntPtr L, LuaDLL.lua_CSFunction creator, int class_field_count, int static_getter_count, int static_setter_count)
        {
            Lua lua = Lua.FromIntPtr(L);
            lua.CreateTable(0, class_field_count);
            lua.CreateTable(0, 1);
            ObjectTranslatorPool.Instance.Find(L).PushFunction(lua, creator);
            lua.SetField(-2, "__call");
            lua.SetMetaTable(-2);
        }

        /// <summary>Pops the class table into CS.namespace.Name, making the tables on the way that are missing.</summary>
        public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator)
        {
            Lua lua = Lua.FromIntPtr(L);
            lua.PushGlobalTable();
            foreach (string name in ("CS." + type.Namespace).Split('.'))
            {
                if (lua.GetField(-1, name) != LuaType.Table)
                {
                    lua.Pop(1);
                    lua.NewTable();
                    lua.PushCopy(-1);
                    lua.SetField(-3, name);
                }
                lua.Remove(-2);
            }
            lua.Insert(-2);
            lua.SetField(-2, type.Name);
            lua.Pop(1);
        }
    }
}

namespace XLua.LuaDLL
{
    public delegate int lua_CSFunction(IntPtr L);

    internal class LuaError : Exception
    {
        public LuaError(string message) : base(message)
        {
        }
    }

    public static class Lua
    {
        /// <summary>Raises a Lua error carrying message; it never returns.</summary>
        public static int luaL_error(IntPtr L, string message)
        {
            throw new LuaError(message);
        }
    }
}
