/*
 * Pairs a feature name with an integer id, with no behavior.
 */
namespace SentinelLDK;

public class VendorFeature
{
    public string Name { get; set; }

    public int Id { get; set; }
}
