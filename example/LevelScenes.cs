static class LevelScenes { public static void Register() { } }
