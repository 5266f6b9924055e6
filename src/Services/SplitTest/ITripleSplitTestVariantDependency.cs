/*
 * Contract for mapping a three-way split-test variant to a value of type T.
 */
namespace Common.Services.SplitTest {
    public interface ITripleSplitTestVariantDependency<T> {
        T Select(TripleSplitTestVariant variant);
    }
}
