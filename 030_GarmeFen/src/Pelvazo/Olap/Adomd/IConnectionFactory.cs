/*
 * Exposes both the Amo and the Adomd connection factories as properties.
 */
namespace Pelvazo.Olap.Adomd
{    

    public interface IConnectionFactory
    {        
        IAmoConnectionFactory AmoConnectionFactory { get; }
        IAdomdConnectionFactory AdomdConnectionFactory { get; }
    }
}
