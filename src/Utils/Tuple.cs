/*
 * Serializable three-field tuple with value equality. Equals and == compare components with
 * object.Equals, and GetHashCode mixes them, counting null as 0.
 */
using System;

[System.Serializable]
public class Tuple<T1,T2,T3>
{
    public T1 _1;
    public T2 _2;
    public T3 _3;

    public Tuple(T1 t1, T2 t2, T3 t3)
    {
        _1 = t1;
        _2 = t2;
        _3 = t3;
    }

    public static Tuple<T1, T2, T3> Create(T1 t1, T2 t2, T3 t3)
    {
        return new Tuple<T1, T2, T3>(t1, t2, t3);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (!(obj is Tuple<T1, T2, T3>))
        {
            return false;
        }

        Tuple<T1, T2, T3> o = (Tuple<T1, T2, T3>)obj;
        if (!Equals(_1, o._1))
        {
            return false;
        }
        if (!Equals(_2, o._2))
        {
            return false;
        }
        if (!Equals(_3, o._3))
        {
            return false;
        }
        return true;
    }

    public override int GetHashCode()
    {
        // Components hashing to 1, 2 and 3 give (1*31+2)*31+3 = 1026; larger values wrap around in
        // unchecked arithmetic.
        return ((_1 == null ? 0 : _1.GetHashCode()) * 31 + (_2 == null ? 0 : _2.GetHashCode())) * 31 + (_3 == null ? 0 : _3.GetHashCode());
    }

    public int CompareTo(Tuple<T1, T2, T3> other)
    {
        // Only tells equal (0) from unequal (-1); it gives no ordering.
        return this == other ? 0 : -1; // same or not the same
    }

    public static bool operator ==(Tuple<T1, T2, T3> a, Tuple<T1, T2, T3> b)
    {
        // Two nulls are equal; null and non-null are not.
        if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
        {
            return ReferenceEquals(a, b);
        }
        return (Equals(a._1, b._1) && Equals(a._2, b._2) && Equals(a._3, b._3));
    }

    public static bool operator !=(Tuple<T1, T2, T3> a, Tuple<T1, T2, T3> b)
    {
        return !(a == b);
    }
}
