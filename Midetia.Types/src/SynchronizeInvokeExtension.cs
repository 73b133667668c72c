/*
 * Extension helpers over ISynchronizeInvoke. The Invoke overloads call parameterless delegates
 * with no arguments. The InvokeIfRequired overloads run the delegate directly when InvokeRequired
 * is false and marshal it through Invoke otherwise.
 */
using System;
using System.ComponentModel;

namespace Midetia.Types
{
	public static class SynchronizeInvokeExtension
	{
		public static object Invoke( this ISynchronizeInvoke source,
				 Action action ) {
			return source.Invoke( action, null );
		}
		public static TResult Invoke<TResult>( this ISynchronizeInvoke source,
				 Func<TResult> action ) {
			return (TResult) source.Invoke( action, null );
		}

		public static TResult InvokeIfRequired<TResult>( this ISynchronizeInvoke source,
				 Func<TResult> action ) {
			if( !source.InvokeRequired )
				return action();
			else
				return source.Invoke( action );
		}

		public static void InvokeIfRequired<T1>( this ISynchronizeInvoke source, Action<T1> setValue, T1 t1 )
		{
			if( source.InvokeRequired )
				source.Invoke( setValue, new object[] { t1 } );
			else
				setValue( t1 );
		}

		public static void InvokeIfRequired( this ISynchronizeInvoke source, Action setValue )
		{
			if( source.InvokeRequired )
				source.Invoke( setValue );
			else
				setValue();
		}
	}

}
