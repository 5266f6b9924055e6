// Stand-in for the GoCartMonad library: Maybe<T>, a value that may be absent (null).
using System;

namespace GoCartMonad
{
    public class Maybe<T>
    {
        private readonly T _value;

        public Maybe(T value)
        {
            _value = value;
        }

        public TResult CaseOf<TResult>(Func<T, TResult> some, Func<TResult> none)
        {
            return _value != null ? some(_value) : none();
        }
    }
}
