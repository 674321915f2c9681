/*
 * Exception that carries a CommandExceptionType alongside its message.
 */
using System;

using strange.extensions.command.impl;

namespace strange.extensions.command.impl
{
    public class CommandException : Exception
    {
        public strange.extensions.command.api.CommandExceptionType type { get; set; }

        public CommandException()
        {
        }

        /// <summary>
        /// Passes the message to Exception and records the type; the parameterless constructor
        /// leaves type at its default.
        /// </summary>
        public CommandException(string message, strange.extensions.command.api.CommandExceptionType exceptionType) : base(message)
        {
            this.type = exceptionType;
        }
    }
}
