/// <summary>
/// Runtime helpers that let code written against UnityScript runtime calls compile as C#. They
/// cover array length, unboxing, equality, enumeration, and a list-based Array type.
/// </summary>
public static class Extensions {
	public static int get_length(this System.Array foo) {
		return foo.Length ;
	}
}

public static class RuntimeServices {
    /// <summary>
    /// Returns its argument unchanged; ty is not used.
    /// </summary>
    public static T Coerce<T>(this T t, System.Type ty) {
				return t ;
    }
    
    /// <summary>
    /// These are direct unboxing casts. A boxed int passed to UnboxSingle throws
    /// InvalidCastException, and null throws NullReferenceException.
    /// </summary>
    public static bool UnboxBoolean(object o) {
        return (bool)o;
    }

    public static float UnboxSingle(object o) {
        return (float)o;
    }

    public static int UnboxInt32(object o) {
        return (int)o;
    }

    public static ulong UnboxUInt64(object o) {
        return (ulong)o;
    }

    public static bool EqualityOperator(int a, int b) {
        return a == b;
    }

    /// <summary>
    /// Compares by value, so two separately boxed equal values compare equal.
    /// </summary>
    public static bool EqualityOperator(object a, object b)
    {
        return object.Equals(a, b);
    }
}

public static class UnityRuntimeServices {
    public static System.Collections.IEnumerator GetEnumerator(System.Array foo) {
        return foo.GetEnumerator();
    }

    public static System.Collections.IEnumerator GetEnumerator ( UnityScript.Lang.Array foo ) {
        return (System.Collections.IEnumerator)foo.GetEnumerator();
    }

}

namespace UnityScript.Lang {
	using System.Linq;
	
	/// <summary>
	/// A List&lt;object&gt; with UnityScript-style length and ToBuiltin; each constructor copies
	/// the given elements in order.
	/// </summary>
	public class Array  : System.Collections.Generic.List<object>
	{
		
		public Array () {
		}
		
		public Array(System.Collections.Generic.IList<CurveClipCustomProperty> foo) {
			foreach(var elem in foo) Add((System.Object)elem);
		}
		
		public Array(CurveClipCustomProperty[] foo) {
			foreach(var elem in foo) Add((System.Object)elem);
		}
		
		public Array(System.Collections.IList foo) {
			foreach(var elem in foo) Add((System.Object)elem);
		}

        public int length
        {
            get
            {
                return this.Count;
            }
        }
		
		/// <summary>
		/// Casts each element to T, so a boxed value whose type differs from T throws
		/// InvalidCastException.
		/// </summary>
		public T[] ToBuiltin<T>() {
			return ConvertAll<T>(x => (T)x).ToArray();
		}

	}
}
