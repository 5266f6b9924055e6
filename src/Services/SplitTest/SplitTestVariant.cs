/*
 * Two split-test variants plus UNDEFINED, which is declared last and so has underlying value 2.
 */
namespace Common.Services.SplitTest {
    public enum SplitTestVariant {
        VARIANT_A,
        VARIANT_B,

        UNDEFINED
    }
}
