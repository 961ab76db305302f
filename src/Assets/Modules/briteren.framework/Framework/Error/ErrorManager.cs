/*
 * Collects reported errors in a lazily created process-wide singleton and broadcasts each one to
 * subscribers through a UniRx Subject. Both add overloads end in the same path: the error is
 * appended to the retained list first and then pushed to observers, so a handler already finds it
 * in targets. The Subject keeps no history, so a subscriber only receives errors added after it
 * subscribes; earlier ones exist only in targets.
 */
using System;

using System.Collections.Generic;

using UniRx;

namespace briteren.framework.error {
    public class Manager : IObservable<Error> {
        static private Manager _instance = null;

        static public Manager instance {
            get {
                if(_instance == null) {
                    _instance = new Manager();
                }
                return _instance;
            }
        }

        private List<Error> _targets = new List<Error>();

        /// <summary>
        /// Returns the live list rather than a copy, so changes made by callers alter the stored
        /// history.
        /// </summary>
        public List<Error> targets {
            get {
                return _targets;
            }
        }

        public void add(Exception exception, string message = "", string tag = "", Error.Category category = Error.Category.Unknown, Error.Level level = Error.Level.Unknown) {
            var error = new Error {
                exception   = exception,
                message     = message,
                tag         = tag,

                category    = category,
                level       = level,
            };

            add(error);
        }

        public void add(Error error) {
            _targets.Add(error);
            _subject.OnNext(error);
        }

        private UniRx.Subject<Error> _subject = new Subject<Error>();

        public IDisposable Subscribe(IObserver<Error> observer) {
            return _subject.Subscribe(observer);
        }
    }
}
