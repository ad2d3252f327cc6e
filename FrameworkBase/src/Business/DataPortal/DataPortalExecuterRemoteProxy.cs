/*
 * Client proxy that sends data-portal calls to a remote SOAP service and unpacks the returned
 * ticket, external parameter and remote exception. The public SOAP methods call Invoke and map the
 * result array back onto their ref and out parameters. The explicit IDataPortalExecuter methods
 * wrap those calls in a loop: when the server answers with an ExceptionAuthenticateRequest, the
 * EventAuthenticateRequest subscribers are raised, and if they return true the same call is sent
 * again. The retry uses the ticket returned by the previous response. The event's backing delegate
 * is changed only by compare-and-swap loops, so handlers can be added or removed from any thread.
 */
using System;
using System.Threading ;
using System.Web.Services ;
using System.Web.Services.Description ;
using System.Web.Services.Protocols ;
using FrameworkBase.Exceptions ;
using FrameworkBase.Utils ;

namespace FrameworkBase.Business.DataPortal
{
    [ WebServiceBinding ( Name = "DataPortalServiceSoap" , Namespace = "DataPortalRemote" ) ]
    public class DataPortalExecuterRemoteProxy : SoapHttpClientProtocolEx , IDataPortalExecuter
	{
        /// <summary>
        /// Backing delegate for EventAuthenticateRequest, written only through
        /// Interlocked.CompareExchange in the event accessors.
        /// </summary>
        private EventHandlerAuthenticateRequest _EventHandlerAuthenticateRequest ;

		public DataPortalExecuterRemoteProxy ( string aURL , int aTimeout ) 
		{
            // aTimeout is in seconds and Timeout takes milliseconds, so 30 becomes 30000.
            Timeout  = aTimeout * 1000 ;
			Url		  = aURL ;
		}

		[ SoapDocumentMethod ( "DataPortalRemote/ConnectionTest" , Use = SoapBindingUse.Literal , ParameterStyle = SoapParameterStyle.Wrapped ) ]
		public DataPortalResultConnectionTest ConnectionTest ( ref DataPortalTicket aTicket , DataPortalParameterConnectionTest aConntectionTestParameter , out ExceptionRemote aException ) 
		{
			// Invoke returns the return value at index 0, followed by the ref and out values in
			// parameter order: ticket at 1, exception at 2.
			object[] results = Invoke ( "ConnectionTest" , new object[] { aTicket , aConntectionTestParameter } );
			aException = ( ExceptionRemote ) ( results [ 2 ] );
			aTicket = ( DataPortalTicket ) ( results [ 1 ] );
			return ( DataPortalResultConnectionTest ) ( results [ 0 ] );
		}

		[ SoapDocumentMethod ( "DataPortalRemote/Execute" , Use = SoapBindingUse.Literal , ParameterStyle = SoapParameterStyle.Wrapped ) ]
		public DataPortalResult[] Execute ( ref DataPortalTicket aTicket , DataPortalParameter[] aDataPortalParameters , ref DataPortalExternalParameter aParameter , out ExceptionRemote aException ) 
		{
			// Result layout: return value at 0, then ticket at 1, external parameter at 2 and
			// exception at 3, following the ref/out parameter order.
			object[] results = Invoke ( "Execute" , new object[] { aTicket , aDataPortalParameters , aParameter } );
			aTicket = ( DataPortalTicket ) ( results [ 1 ] );
            aParameter = (DataPortalExternalParameter)( results[2] );
            aException = ( ExceptionRemote ) ( results [ 3 ] );
			return ( DataPortalResult[] ) ( results [ 0 ] );
		}

        public event EventHandlerAuthenticateRequest EventAuthenticateRequest
        {
            add { EventHandlerAuthenticateRequest lEvent ;
                EventHandlerAuthenticateRequest lCompareEvent ;

                // Reads the current delegate and builds the combined one. The swap only happens if
                // the field still holds what was read; otherwise another thread changed it and the
                // loop retries with the new value.
                do
                {
                    lEvent = _EventHandlerAuthenticateRequest ;
                    lCompareEvent = ( EventHandlerAuthenticateRequest ) System.Delegate.Combine ( lEvent , value ) ;
                } while ( ( object ) lEvent != ( object ) Interlocked.CompareExchange ( ref _EventHandlerAuthenticateRequest , lCompareEvent , lEvent ) ) ;
            }

            remove
            {
                EventHandlerAuthenticateRequest lEvent ;
                EventHandlerAuthenticateRequest lCompareEvent ;

                // Same compare-and-swap retry as add, using Delegate.Remove.
                do
                {
                    lEvent = _EventHandlerAuthenticateRequest ;
                    lCompareEvent = ( EventHandlerAuthenticateRequest ) System.Delegate.Remove ( lEvent , value ) ;
                } while ( ( object ) lEvent != ( object ) Interlocked.CompareExchange ( ref _EventHandlerAuthenticateRequest , lCompareEvent , lEvent ) ) ;
            }
        }

        /// <summary>
        /// With several handlers the delegate call yields the last handler's result. With none it
        /// gives false, which stops any retry.
        /// </summary>
        private bool EventAuthenticateRequestRaise ( ) { if ( _EventHandlerAuthenticateRequest != null ) return _EventHandlerAuthenticateRequest ( ) ; else return false ; }

        DataPortalResultConnectionTest IDataPortalExecuter.ConnectionTest ( ref DataPortalTicket aTicket , DataPortalParameterConnectionTest aConnectionTestParameter , DataPortalBase aDataPortal , out ExceptionRemote aExceptionRemote ) 
        {
            DataPortalResultConnectionTest lReturnValue ;
            bool lAuthenticated ;

            // Repeats the call only while the server asks for authentication and a handler reports
            // success. Any other outcome, including a different remote exception, ends the loop
            // with that last response.
            do
            {
                lReturnValue = ConnectionTest ( ref aTicket , aConnectionTestParameter, out aExceptionRemote ) ;
                lAuthenticated = aExceptionRemote != null && aExceptionRemote.Exception is ExceptionAuthenticateRequest && EventAuthenticateRequestRaise ( ) ;
            }
            while ( lAuthenticated ) ;

            return lReturnValue ;
        }

        DataPortalResult[] IDataPortalExecuter.Execute ( ref DataPortalTicket aTicket , DataPortalParameter[] aParameters , DataPortalBase aDataPortal , ref DataPortalExternalParameter aParameter , out ExceptionRemote aExceptionRemote ) 
        {
            DataPortalResult[] lReturnValue ;
            bool lAuthenticated ;

            // Same authentication retry as ConnectionTest. aTicket and aParameter carry the values
            // from the previous response into the next attempt.
            do
            {
                lReturnValue = Execute ( ref aTicket , aParameters , ref aParameter , out aExceptionRemote ) ;
                lAuthenticated = aExceptionRemote != null && aExceptionRemote.Exception is ExceptionAuthenticateRequest && EventAuthenticateRequestRaise ( ) ;
            }
            while ( lAuthenticated ) ;

            return lReturnValue ;
        }
    }
}
