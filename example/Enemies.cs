public static class EnemiesExample
{
    public static void Run()
    {
    }
}
