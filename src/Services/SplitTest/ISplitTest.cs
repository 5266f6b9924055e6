/*
 * Contract for choosing one variant of type T for a split test.
 */
namespace Common.Services.SplitTest {
    public interface ISplitTest<T> {
        T SelectVariant();
    }
}
