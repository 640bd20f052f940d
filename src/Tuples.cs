/// <summary>
/// Value-type tuples of two, three or four items, with Create overloads that infer the type
/// arguments. Equality compares items pairwise in order using each item's own Equals. The object
/// Equals override and the IEquatable Equals both go through ==, so all three always agree. The
/// hash is the XOR of the item hashes. Items can be set only by the constructor, through private
/// setters.
/// </summary>
public static class Tuples
{
    public static Tuple<T1, T2> Create<T1, T2>(T1 item1, T2 item2)
    {
        return new Tuple<T1, T2>(item1, item2);
    }

    public static Tuple<T1, T2, T3> Create<T1, T2, T3>(T1 item1, T2 item2, T3 item3)
    {
        return new Tuple<T1, T2, T3>(item1, item2, item3);
    }

    public static Tuple<T1, T2, T3, T4> Create<T1, T2, T3, T4>(T1 item1, T2 item2, T3 item3, T4 item4)
    {
        return new Tuple<T1, T2, T3, T4>(item1, item2, item3, item4);
    }

    [System.Serializable]
    public struct Tuple<T1, T2> : System.IEquatable<Tuple<T1, T2>>
    {
        /// <summary>
        /// ": this()" zero-initializes the struct so that the auto-property setters can be called
        /// inside the constructor.
        /// </summary>
        public Tuple(T1 item1, T2 item2) : this()
        {
            Item1 = item1;
            Item2 = item2;
        }

        #region System.IEquatable<Tuple<T1,T2>> implementation

        /// <summary>
        /// Explicit implementation, reached only through the IEquatable interface, for example by
        /// generic equality comparers; it delegates to ==.
        /// </summary>
        bool System.IEquatable<Tuple<T1, T2>>.Equals(Tuple<T1, T2> other)
        {
            return this == other;
        }
        #endregion

        public T1 Item1 { get; private set; }
        public T2 Item2 { get; private set; }

        public override bool Equals (object obj)
        {
            // Null, or a boxed tuple with different type arguments, compares false instead of
            // throwing.
            return obj is Tuple<T1, T2> ? this == (Tuple<T1,T2>) obj : false;
        }

        public override int GetHashCode ()
        {
            // XOR ignores order, so for example (1, 2) and (2, 1) share a hash; equal tuples
            // always hash alike, as dictionaries require. Items must be non-null, since
            // GetHashCode is called on them directly.
            return Item1.GetHashCode() ^ Item2.GetHashCode();
        }

        public static bool operator == (Tuple<T1, T2> t1, Tuple<T1, T2> t2)
        {
            // Comparison stops at the first mismatch; Equals is called on the left tuple's items,
            // so those must be non-null.
            return t1.Item1.Equals(t2.Item1) && t1.Item2.Equals(t2.Item2);
        }

        public static bool operator != (Tuple<T1, T2> t1, Tuple<T1, T2> t2)
        {
            return !(t1 == t2);
        }
    }

    [System.Serializable]
    public struct Tuple<T1, T2, T3> : System.IEquatable<Tuple<T1, T2, T3>>
    {
        public Tuple(T1 item1, T2 item2, T3 item3) : this()
        {
            Item1 = item1;
            Item2 = item2;
            Item3 = item3;
        }

        #region IEquatable implementation

        bool System.IEquatable<Tuple<T1, T2, T3>>.Equals(Tuple<T1, T2, T3> other)
        {
            return this == other;
        }
        #endregion

        public T1 Item1 { get; private set; }
        public T2 Item2 { get; private set; }
        public T3 Item3 { get; private set; }

        public override bool Equals (object obj)
        {
            return obj is Tuple<T1, T2, T3> ? this == (Tuple<T1, T2, T3>)obj : false;
        }

        public override int GetHashCode ()
        {
            // XOR of three hashes; the same order-insensitivity and non-null requirement apply as
            // in the two-item tuple.
            return Item1.GetHashCode() ^ Item2.GetHashCode() ^ Item3.GetHashCode();
        }

        public static bool operator == (Tuple<T1, T2, T3> t1, Tuple<T1, T2, T3> t2)
        {
            // Compares items in order and stops at the first mismatch.
            return t1.Item1.Equals(t2.Item1) && t1.Item2.Equals(t2.Item2) && t1.Item3.Equals(t2.Item3) ;
        }

        public static bool operator != (Tuple<T1, T2, T3> t1, Tuple<T1, T2, T3> t2)
        {
            return !(t1 == t2);
        }
    }

    [System.Serializable]
    public struct Tuple<T1, T2, T3, T4> : System.IEquatable<Tuple<T1, T2, T3, T4>>
    {
        public Tuple(T1 item1, T2 item2, T3 item3, T4 item4) : this()
        {
            Item1 = item1;
            Item2 = item2;
            Item3 = item3;
            Item4 = item4;
        }

        #region IEquatable implementation

        bool System.IEquatable<Tuple<T1, T2, T3, T4>>.Equals(Tuple<T1, T2, T3, T4> other)
        {
            return this == other;
        }
        #endregion

        public T1 Item1 { get; private set; }
        public T2 Item2 { get; private set; }
        public T3 Item3 { get; private set; }
        public T4 Item4 { get; private set; }

        public override bool Equals (object obj)
        {
            return obj is Tuple<T1, T2, T3, T4> ? this == (Tuple<T1, T2, T3, T4>)obj : false;
        }

        public override int GetHashCode ()
        {
            // XOR of four hashes, so swapping two items of the same type keeps the hash unchanged.
            return Item1.GetHashCode() ^ Item2.GetHashCode() ^ Item3.GetHashCode() ^ Item4.GetHashCode();
        }

        public static bool operator == (Tuple<T1, T2, T3, T4> t1, Tuple<T1, T2, T3, T4> t2)
        {
            // Items are compared left to right, and the first mismatch ends the check.
            return t1.Item1.Equals(t2.Item1) && t1.Item2.Equals(t2.Item2) && t1.Item3.Equals(t2.Item3) && t1.Item4.Equals(t2.Item4);
        }

        public static bool operator != (Tuple<T1, T2, T3, T4> t1, Tuple<T1, T2, T3, T4> t2)
        {
            return !(t1 == t2);
        }
    }
}
