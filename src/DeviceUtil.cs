/*
 * Sorts the current screen resolution into a ResolutionType by its height-to-width ratio and its
 * height. The two layout checks build on that result. Both read Screen.currentResolution on every
 * call, so their answers follow the display's current mode.
 */
using UnityEngine;


public class DeviceUtil
{ 
    public static ResolutionType ScreenType()
    {
        ResolutionType type = ResolutionType.Screen_Notscale;

        float width = Screen.currentResolution.width;
        float height = Screen.currentResolution.height;

        // A ratio under 1.34 means about 4:3 or wider. For example, 1536x2048 gives 1.333 and
        // 2048x1536 gives 0.75, while a tall phone such as 750x1334 gives about 1.78 and takes the
        // else branch.
        float r = height / width;
        if (r < 1.34)
        {
            if (height > 1024)
            {
                type = ResolutionType.Screen_Large_Ipad;
            }
            else if (height <= 1024)
            {
                type = ResolutionType.Screen_Large_IphoneX;
            }
        }
        else
        {
            // For example, 750x1334 is not above 1334 and becomes Screen_Small, while 1080x1920
            // becomes Screen_Large.
            if (height > 1334)
            {
                type = ResolutionType.Screen_Large;
            }
            else if (height <= 1334)
            {
                type = ResolutionType.Screen_Small;
            }
        }
        return type;
    }


    public static bool UIResolutionType1136X640()
    {
        float width = Screen.currentResolution.width;
        float height = Screen.currentResolution.height;
        // Exact multiples are tested first. 2272x1280 returns true here, while 2048x1536 fails
        // this test and is caught by the 1024x768 check.
        if (width % 1136 == 0 && height % 640 == 0)
        {
            return true;
        }
        else if (width % 1024 == 0 && height % 768 == 0)
        {
            return false;
        }
        else
        {
            // Any other size falls back to the shape classes, and only the tall-phone results
            // choose this layout.
            ResolutionType type = ScreenType();
            if (type == ResolutionType.Screen_Large || type == ResolutionType.Screen_Small)
            {
                return true;
            }
        }
        return false;
    }

    public static bool UIResolutionType768()
    {
        float width = Screen.currentResolution.width;
        float height = Screen.currentResolution.height;

        ResolutionType type = ScreenType();
        if (type == ResolutionType.Screen_Large_Ipad || type == ResolutionType.Screen_Small_Ipad)
        {
            return true;
        }
        if (type == ResolutionType.Screen_Notscale && height >= 768)
        {
            return true;
        }
        return false;

    }
}
