/*
 * Static helpers: float comparison with a tolerance, range checks, numeric type tests, array
 * merging, reflection lookups for subclasses and implementers, and scene navigation. LoadScene and
 * GetNumeroFase tie into the game flow. LoadScene covers the screen, stores the target scene name
 * and switches to the Loading scene. GetNumeroFase pulls the level number out of the current scene
 * name, using a regex built once in the static constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Type = System.Type;

public static class Util
{
    private const float EPSILON = .001f;

    private const string LEVEL_REGEX_EXPRESSION = "Level([0-9]+)";

    private static Regex sRegexLevelIndexExtractor;

    static Util()
    {
        sRegexLevelIndexExtractor = new Regex(LEVEL_REGEX_EXPRESSION);
    }

    /// <summary>
    /// Calls to this method, including evaluation of their arguments, are dropped when UNITY_EDITOR
    /// is not defined, so the check exists only in editor builds.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    public static void AssertTrue(bool condition, string msg)
    {
        if (condition) return;
            // Pauses the editor before throwing; StackTrace(1) skips this frame so the trace
            // begins at the caller.
            Debug.Break();
        throw new InvalidOperationException("Assert failed: " + msg + "\n" + new StackTrace(1));
    }

    /// <summary>
    /// The test is strictly less-than. With the default 0.001, for example, 1.0 and 1.0005 count as
    /// approximate but 1.0 and 1.002 do not.
    /// </summary>
    public static bool Aproximate(this float num1, float num2, float precision = EPSILON)
    {
        return Mathf.Abs(num1 - num2) < precision;
    }

    /// <summary>
    /// Returns 0 within the tolerance, otherwise the sign of num1 - num2; for example, Compare(2.0,
    /// 1.0) gives 1.
    /// </summary>
    public static int Compare(this float num1, float num2, float precision = EPSILON)
    {
        var value = num1 - num2;
        return Mathf.Abs(value) < precision ? 0 : (int)Mathf.Sign(value);
    }

    /// <summary>
    /// Open-interval test based on distance from the midpoint, with both sides doubled to stay in
    /// integers: |2v - (g + l)| &lt; |g - l|. For example, v = 3 between 1 and 5 gives 0 &lt; 4,
    /// which is true, while v = 5 gives 4 &lt; 4, which is false, so the endpoints are excluded.
    /// Argument order does not matter.
    /// </summary>
    public static bool Between(this int value, int lesser, int greater)
    {
        return Mathf.Abs((value << 1) - (greater + lesser)) < Mathf.Abs(greater - lesser);
    }

    /// <summary>
    /// The same midpoint test in floats; lesser and greater can be given in either order, and the
    /// endpoints are excluded.
    /// </summary>
    public static bool Between(this float value, float lesser, float greater)
    {
        return Mathf.Abs(value * 2 - (greater + lesser)) < Mathf.Abs(greater - lesser);
    }

    public static bool IsNumeric(this System.ValueType value)
    {
        // Char is not in this list, so it reports as not numeric.
        return value is Byte
               || value is Int16
               || value is Int32
               || value is Int64
               || value is SByte
               || value is UInt16
               || value is UInt32
               || value is UInt64
               || value is Decimal
               || value is Double
               || value is Single;
    }

    /// <summary>
    /// Decimal counts as a floating type here, alongside Double and Single.
    /// </summary>
    public static bool IsFloat(this System.ValueType value)
    {
        return value is Decimal
               || value is Double
               || value is Single;
    }

    public static bool IsInteger(this System.ValueType value)
    {
        return value is Byte
               || value is Int16
               || value is Int32
               || value is Int64
               || value is SByte
               || value is UInt16
               || value is UInt32
               || value is UInt64;
    }

    /// <summary>
    /// Zero or negative times run the action zero times.
    /// </summary>
    public static void Repeat(int times, Action action)
    {
    	while (times-- > 0)
    		action.Invoke();
    }

    /// <summary>
    /// Lazy: each child is fetched only when the sequence is enumerated, so the child count is read
    /// at the call but the children are read during iteration.
    /// </summary>
    public static IEnumerable<Transform> GetChildren(this Transform parent)
    {
        return Enumerable.Range(0, parent.childCount).Select(idx => parent.GetChild(idx));
    }

    /// <summary>
    /// Forwards to the built-in GetComponent; the force argument does not affect the result.
    /// </summary>
    public static T GetComponent<T> (this Component component, bool force) where T : Component
    {
        return component.GetComponent<T>();
    }

    public static T GetComponent<T> (this GameObject gameObject, bool force) where T : Component
    {
        return gameObject.GetComponent<T>();
    }
    //========================================================================
    // Metodo para juntar arrays
    //========================================================================
    public static T[] Merge<T>(T[] first, T[] second)
    {
        // Copies first and then second back to back; for example, [1, 2] and [3] give [1, 2, 3].
        T[] resultArr = new T[first.Length + second.Length];
        first.CopyTo(resultArr, 0);
        second.CopyTo(resultArr, first.Length);

        return resultArr;
    }
    public static T[] Merge<T>(T[] first, T[] second, T[] third)
    {
        T[] resultArr = new T[first.Length + second.Length + third.Length];
        first.CopyTo(resultArr, 0);
        second.CopyTo(resultArr, first.Length);
        third.CopyTo(resultArr, first.Length + second.Length);
        return resultArr;
    }
    /// <summary>
    /// Each array starts at the combined length of the arrays before it.
    /// </summary>
    public static T[] Merge<T>(T[] first, T[] second, T[] third, T[] fourth)
    {
        T[] resultArr = new T[first.Length + second.Length + third.Length + fourth.Length];
        first.CopyTo(resultArr, 0);
        second.CopyTo(resultArr, first.Length);
        third.CopyTo(resultArr, first.Length + second.Length);
        fourth.CopyTo(resultArr, first.Length + second.Length + third.Length);
        return resultArr;
    }

    public static TNumber Get<TNumber> (TNumber value) where TNumber : struct, IComparable, IFormattable, IConvertible, IComparable<TNumber>, IEquatable<TNumber>
    {
        return value;
    }

    /// <summary>
    /// Unboxes to TEnum; a boxed value of an unrelated type throws InvalidCastException.
    /// </summary>
    public static TEnum Get<TEnum> (System.ValueType value) where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        return (TEnum)value;
    }

    /// <summary>
    /// Runtime equivalent of default(T): a zeroed instance for value types and null for reference
    /// types.
    /// </summary>
    public static object GetDefault(this System.Type type)
    {
        if (type == null)
            throw new System.ArgumentNullException("type");
        
        if (type.IsValueType)
            return Activator.CreateInstance(type);

        return null;
    }

    public static IEnumerable<Type> GetSubclasses<T>(bool concreteOnly)
    {
        return GetSubclasses(typeof(T), concreteOnly);
    }

    /// <summary>
    /// Scans only the parent's own assembly. IsSubclassOf excludes the parent itself, and
    /// concreteOnly also drops abstract types and interfaces.
    /// </summary>
    public static IEnumerable<Type> GetSubclasses (this Type parent, bool concreteOnly)
    {
        return parent.Assembly.GetTypes().Where(type => concreteOnly ? !type.IsAbstract && !type.IsInterface && type.IsSubclassOf(parent)
            : type.IsSubclassOf(parent));
    }

    public static IEnumerable<Type> GetImplementing<T>(bool concreteOnly)
    {
        return GetImplementing(typeof(T), concreteOnly);
    }

    public static IEnumerable<Type> GetImplementing (this Type parentInterface, bool concreteOnly)
    {
        // GetInterfaces lists inherited interfaces too, so indirect implementers match. Only types
        // in the interface's own assembly are searched.
        return parentInterface.Assembly.GetTypes().Where(type => concreteOnly ? !type.IsAbstract && !type.IsInterface && type.GetInterfaces().Contains(parentInterface)
            : type.GetInterfaces().Contains(parentInterface));
    }

    //========================================================================
    // Low-Level Utils
    //========================================================================
    public static void LoadScene(string value)
    {
        // The black layer covers the screen, and the target name is stored before switching to the
        // Loading scene, so the name is already set when that scene loads.
        LayerManager.Instance.AddLayerOnTop(LayerManager.Layers.PreLoadingBlackAlpha, true);
        Constantes.SetSceneToLoad(value);
        Application.LoadLevel("Loading");
    }

    public static int GetNumeroFase()
    {
        // Takes the first run of digits after "Level" anywhere in the name; for example, Level12
        // gives 12, and a name with no match gives -1.
        Match match = sRegexLevelIndexExtractor.Match(Application.loadedLevelName);
        if (match.Success)
            return int.Parse(match.Groups[1].Value);
        return -1;
    }
}
