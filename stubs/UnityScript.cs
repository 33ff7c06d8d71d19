// Stand-in for the UnityScript runtime (Boo.Lang and UnityScript.Lang assemblies) that the
// scripts converted from UnityScript call: string concatenation and array length.
using System;
using System.Globalization;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        // The UnityScript `+` with a string operand: both operands as text (numbers invariant, 600f -> "600").
        public static string op_Addition(object lhs, object rhs)
        {
            return Text(lhs) + Text(rhs);
        }

        static string Text(object o)
        {
            if (o == null) return "";
            IConvertible c = o as IConvertible;
            return c != null ? c.ToString(CultureInfo.InvariantCulture) : o.ToString();
        }
    }
}

namespace UnityScript.Lang
{
    public static class Extensions
    {
        public static int get_length(Array a)
        {
            return a.Length;
        }
    }
}
