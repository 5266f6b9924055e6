/*
 * Three split-test variants plus UNDEFINED, which is declared last and so has underlying value 3.
 */
namespace Common.Services.SplitTest {
    public enum TripleSplitTestVariant {
        VARIANT_A,
        VARIANT_B,
        VARIANT_C,

        UNDEFINED
    }
}
