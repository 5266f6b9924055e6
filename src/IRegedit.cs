/*
 * Contract for a disposable store of named int, double, long, string and bool values that is
 * opened writable or read-only and then closed. Sessions keep it open until they are disposed, and
 * each value can be checked for existence or deleted by name.
 */
namespace Common {
    public interface IRegedit : System.IDisposable {
        void Open(bool writable);
        void Close();

        /// <summary>
        /// Open(true) or Open(false), until the returned session is disposed.
        /// </summary>
        IRegedit OpenSession();
        IRegedit OpenReadonlySession();

        bool KeyExists(string name);

        void SetValue(string name, int value);
        void SetValue(string name, double value);
        void SetValue(string name, long value);
        void SetValue(string name, string value);
        void SetValue(string name, bool value);

        /// <summary>
        /// The type of defaultValue picks the overload, so GetValue(name, 0) reads an int while
        /// GetValue(name, 0L) reads a long.
        /// </summary>
        int GetValue(string name, int defaultValue);
        double GetValue(string name, double defaultValue);
        long GetValue(string name, long defaultValue);
        string GetValue(string name, string defaultValue);
        bool GetValue(string name, bool defaultValue);

        void DeleteValue(string name);
    }
}
