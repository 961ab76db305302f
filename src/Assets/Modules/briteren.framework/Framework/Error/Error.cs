/*
 * Plain data record for one reported error: the exception, message and tag, plus a category and a
 * severity level that both default to Unknown, their first member.
 */
using System;

using UnityEngine;

using UniRx;

namespace briteren.framework.error {
    public class Error {
        public enum Category {
            Unknown     ,
            Framework   ,
            Application ,
        }

        public enum Level {
            Unknown     ,
            Warning     ,
            Critical    ,
        }

        public Level level;
        public Category category;
        public Exception exception;
        public string message;
        public string tag;
    }
}
