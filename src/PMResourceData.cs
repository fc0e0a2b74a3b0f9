/*
 * Resource enums and a download record: where a resource lives, its kind and group, plus the tag,
 * URL and try count for each download; ResourceLoaded reports a group and a tag.
 */
using UnityEngine;

public enum PMNResourcePlace
{
    unity_resource,
    normal_file,
    url
}

public enum PMNResourceType
{
    texture,
    text_asset,
    mesh
}

public enum PMResourceType
{
    bubbles,
    resources
}

public struct PMDownloadedResource
{
    public PMNResourceType type;
    public string tag;
    public string url;
    public int tryCount;
}

public delegate void ResourceLoaded(PMResourceType type, string tag);
