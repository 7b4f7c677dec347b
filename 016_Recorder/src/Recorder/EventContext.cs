/*
 * Holds the details of one recorded event, each kept as a string that starts empty. EventProcessor
 * reads the Target as the frame an event happens in and passes the whole context on when it adds
 * activity nodes.
 */
using zenroTia.Common.Config;
using zenroTia.Data.Interface;
using System;

namespace Recorder
{
    /// <summary>
    /// Event context data
    /// </summary>
    class EventContext
    {
        /// <summary>
        /// Every field starts as an empty string rather than null, so an unset value reads as
        /// empty.
        /// </summary>
        string name = string.Empty;
        string value = string.Empty;
        string type = string.Empty;
        string parameter = string.Empty;
        string target = string.Empty;
        string data = string.Empty;

        internal string Name { get { return name; } set { name = value; } }
        internal string Value { get { return this.value; } set { this.value = value; } }
        internal string Type { get { return type; } set { type = value; } }
        internal string Parameter { get { return parameter; } set { parameter = value; } }
        internal string Target { get { return target; } set { target = value; } }
        internal string Data { get { return data; } set { data = value; } }
        }
}
