// Stand-in for Android Native's AN_Permission: the Android permissions the app names.
public enum AN_Permission
{
    WRITE_EXTERNAL_STORAGE,
    READ_EXTERNAL_STORAGE,
    ACCESS_COARSE_LOCATION,
    ACCESS_FINE_LOCATION
}
