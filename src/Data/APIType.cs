/*
 * Selects the time granularity, minute, hour or day, that a history request asks for.
 */
namespace Portfolio.Data
{
    public enum APIType
    {
        Minute,
        Hours,
        Daily
    }
}
