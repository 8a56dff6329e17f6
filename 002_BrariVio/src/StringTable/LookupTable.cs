namespace StringTable
{
    // The code hides these strings; this decodes nothing and returns a placeholder made from the id.
    public static class LookupTable
    {
        public static string GetString(int id)
        {
            return "[" + id + "]";
        }
    }
}
