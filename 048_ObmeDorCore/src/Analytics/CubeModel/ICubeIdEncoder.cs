/*
 * Contract that turns a raw identifier string into its encoded form.
 */
namespace ObmeDor.Core.Analytics.CubeModel;

public interface ICubeIdEncoder
{
  string EncodeIdentifier(string identifier);
}
