/*
 * Collects several exceptions behind one fixed message. Each read of InnerExceptions wraps the
 * live list in a new read-only view, so exceptions added later through AddException show up in
 * views read afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace U3D
{

	public class AggregateException : Exception
	{
		List<Exception> m_innerExceptions ;

		public AggregateException( params Exception[] es ) : base( "Target invocation caused an exception, check InnerExceptions" ) {
			m_innerExceptions = new List<Exception>( es ) ;
		}
	
		public ReadOnlyCollection<Exception> InnerExceptions { get { return new ReadOnlyCollection<Exception>( m_innerExceptions ) ; } }

		public void AddException( Exception e ) { m_innerExceptions.Add( e ) ; }
		
		public override string ToString( ) 
		{ 
			if( InnerExceptions.Count == 1 )
				return InnerExceptions[ 0 ].ToString( ) ;

			// With no inner exceptions, this gives InnerExceptions= with nothing after it.
			return string.Format( "[AggregateException: InnerExceptions={0}]", string.Join( ", ", InnerExceptions ) ) ; 
		}

	}

}
