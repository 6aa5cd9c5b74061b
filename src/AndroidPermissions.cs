/*
 * Holds two storage-state strings to compare against and a two-value permission enum.
 */
using UnityEngine;

public static class AndroidExternalStorageState
{
    public const string MEDIA_MOUNTED = "mounted";
    public const string MEDIA_MOUNTED_READ_ONLY = "mounted_ro";

}

public enum AndroidPermission
{
    READ_EXTERNAL_STORAGE = 0,
    WRITE_EXTERNAL_STORAGE = 1
}
