// Stand-in for the GeneXus runtime's HTTP client: it sends a real request to
// http:// + Host + BaseURL + the name given. A request that fails does not stop the caller.
using System;
using System.Net.Http;
using GeneXus.Application;
namespace GeneXus.Http.Client {
	public class GxHttpClient
	{
		public string BaseURL ;
		public string Host ;

		public GxHttpClient( IGxContext context )
		{
		}

		public void Execute( string method ,
									string name )
		{
			try
			{
				using ( HttpClient client = new HttpClient() )
				{
					client.Send(new HttpRequestMessage(new HttpMethod(method), "http://" + Host + BaseURL + name)).Dispose();
				}
			}
			catch ( Exception )
			{
			}
		}
	}
}
