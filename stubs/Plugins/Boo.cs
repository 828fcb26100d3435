// Stand-in for the part of UnityScript's Boo runtime the decompiled scripts call: string plus a value.
using System;
using System.Globalization;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string lhs, object rhs) => lhs + Convert.ToString(rhs, CultureInfo.InvariantCulture);
    }
}
