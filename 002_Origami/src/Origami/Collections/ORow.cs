/*
 * Pair and triple holders with public mutable fields; FindHalf in OList narrows its low and high
 * indexes in a pair.
 */
namespace Origami.Collections
{
    public class ORow<T1, T2>
    {
        public T1 V1;
        public T2 V2;

        public ORow(T1 v1, T2 v2)
        {
            V1 = v1;
            V2 = v2;
        }
    }

    public class ORow<T1, T2, T3>
    {
        public T1 V1;
        public T2 V2;
        public T3 V3;
        public ORow(T1 v1, T2 v2, T3 v3)
        {
            V1 = v1;
            V2 = v2;
            V3 = v3;
        }
    }
}
