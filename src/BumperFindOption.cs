public enum BumperFindOption
{
    Any,
    Smaller,
    Bigger
}
