// Stands in for NamedPipeWrapper.PipeExceptionEventHandler: a pipe failed.
using System;

namespace NamedPipeWrapper
{
    public delegate void PipeExceptionEventHandler(Exception exception);
}
