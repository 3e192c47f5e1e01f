/*
 * Thrown by Decrypt when the GCM authentication tag does not match.
 */
using System;

namespace Pelvazo.Cryptography.Bouncy
{
    public class FailedToAuthenticateEncryptedData:
        Exception
    {
    }
}
