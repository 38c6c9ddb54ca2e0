/// <summary>
/// Project-wide remote settings, with their default values.
/// </summary>
public class ProjectData
{
    public bool isLastVersion = true;
    public string fb_share_link_url = "https://example.com/car-chase";
    public bool fb_share_link_enable = true;
    public string features_youtube_link = "https://example.com/car-chase/features";
    public string features_youtube_deep_link = string.Empty;
    public bool enabled_rewarded_rate_us = true;
}
