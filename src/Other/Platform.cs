/*
 * Names the two sides PlatformSize chooses between when it resizes.
 */
namespace Other
{
    public enum Platform
    {
        left,
        right
    }
}
