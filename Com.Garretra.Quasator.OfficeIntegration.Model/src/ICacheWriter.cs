/*
 * Serializes requests Q and responses P to cache strings and back; both types must be classes with
 * parameterless constructors.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Model {

    public interface ICacheWriter<Q,P> where Q: class,new() where P: class, new()  {

        string toCacheRequest(Q request);
        Q fromCacheRequest(string requestString);

        string toCacheResponse(P response);
        P fromCacheResponse(string responseString);
    }
}
