/*
 * Plain settable pair of an Id string and a Secret string, with no behavior of its own.
 */
namespace GalveDor.Core
{
	public class MyobApp
	{
	    public string Id { get; set; }
        public string Secret { get; set; }
    }
}
