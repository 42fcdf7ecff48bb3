/*
 * Base type for all sync errors here; it carries only the message the caller passes in.
 */
using talraNex;
using System;

namespace brivaNor.Exceptions
{
	public class SyncException : Exception
	{
		public SyncException(string message) : base(message)
		{ }
	}
}
