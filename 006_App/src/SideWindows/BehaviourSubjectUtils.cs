using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using EpicPenCommonUtils;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace SideWindows
{
    public static class BehaviourSubjectUtils
    {
        public static BehaviorSubject<object> behaviourSubjectToBehaviourSubjectObj<T>(BehaviorSubject<T> bs)
        {
            // Seeded with the source's current value, so subscribers to the untyped subject get a
            // value at once.
            BehaviorSubject<object> newBS = new BehaviorSubject<object>(bs.Value);

            Utils.robustSubscribe(new ValueForwarder<T>(newBS), bs);
            // DistinctUntilChanged and the check in ObjectToSubjectForwarder stop an endless echo:
            // a value forwarded into newBS comes back here, and is not pushed into the source again.
            Utils.robustSubscribe(new ObjectToSubjectForwarder<T>(bs), newBS.DistinctUntilChanged());

            return newBS;
           }

        internal sealed class ValueForwarder<T> : FSharpFunc<T, Unit>
        {
            public BehaviorSubject<object> newBS;

            internal ValueForwarder(BehaviorSubject<object> newBS)
            {
                this.newBS = newBS;
            }

            public override Unit Invoke(T value)
            {
                newBS.OnNext(value);
                return null;
            }
        }

        internal sealed class ObjectToSubjectForwarder<T> : FSharpFunc<object, Unit>
        {
            public BehaviorSubject<T> SourceSubject;

            internal ObjectToSubjectForwarder(BehaviorSubject<T> bs)
            {
                this.SourceSubject = bs;
            }

            public override Unit Invoke(object o)
            {
                // A value the source already holds came from the source, so it is not pushed back.
                if (object.Equals(SourceSubject.Value, o)) return null;
                // A value of a type other than T pushed into the untyped subject makes this cast
                // throw.
                SourceSubject.OnNext((T)o);
                return null;
            }
        }
    }
}
