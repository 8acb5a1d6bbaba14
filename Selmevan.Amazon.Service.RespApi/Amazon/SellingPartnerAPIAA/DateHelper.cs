/*
 * Declares two contracts: one returns the current UTC time, the other returns a permit count and a
 * timeout.
 */
using System;

namespace Amazon.SellingPartnerAPIAA
{
    public interface IDateHelper
    {
        DateTime GetUtcNow();
    }

    public interface RateLimitConfiguration
    {
        int getRateLimitPermit();
        int getTimeOut();
    }
}
