using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Engine.RunFrame(1f / 30f);
    }
}
