using System;
using UnityEngine;

public class Helper
{
    ///
    /// Description:返回StreamingAssets目录下的资源路径，subUrl为相对路径
    public static string GetStreamAssetsByPlatform(string subUrl)
    {
        // Paths are built by plain concatenation, so subUrl must begin with a slash, e.g.
        // "/Data/Level.xml".
        //统一为Application.streamingAssetsPath + subUrl，去除平台差异化
	    return Application.streamingAssetsPath+subUrl;
    }

    public static string GetStreamAssetsByPlatform()
    {
        //统一为Application.streamingAssetsPath，去除平台差异化
        return Application.streamingAssetsPath;
    }


    /// <summary>
    /// 转换RGB 0-255 非归一化表示到 缩放为[0,1]的 Color(Unity Style.)
    /// </summary>
    /// <returns>The normalized color.</returns>
    /// <param name="x">red component.</param>
    /// <param name="y">green component.</param>
    /// <param name="z">blue component.</param>
    public static Color ColorToOne(float x, float y, float z)
    {
        // Maps 0-255 channels to Unity's 0-1 range, e.g. (255, 128, 0) becomes (1, 0.502, 0);
        // alpha is left at 1.
        return new Color(x / 255f, y / 255f, z / 255f);
    }

}
