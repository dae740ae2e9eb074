// Stand-in for the ad service: its config is ready at once and turns the side panel on.
public class AdManager
{
    public class Config
    {
        public int sh = 1;
    }

    public static readonly AdManager Instance = new AdManager();

    public bool isConfigReady = true;
    public bool isAdOpened = true;
    public Config cfg1_info = new Config();
}
