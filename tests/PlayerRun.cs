/*
 * Starts Player.dll under dotnet, with a data dir, a fixed random seed and optional remote
 * settings in its environment. It feeds in the whole script and keeps standard output followed by
 * standard error as one string. After and Show then cut that text at the "> command" echoes the
 * player prints for each script line.
 */
using System;
using System.Diagnostics;
using System.IO;

/// <summary>Runs the built player as a child process with a command script on its standard input.</summary>
public sealed class PlayerRun
{
    public string Output;
    public string DataDir;

    public static PlayerRun Start(string script, string dataDir = null, string remoteSettings = null)
    {
        PlayerRun run = new PlayerRun();
        // Without a dataDir each run gets a new, empty directory, which is a first start for the
        // player.
        run.DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Player.dll") + "\"");
        info.RedirectStandardInput = true;
        info.RedirectStandardOutput = true;
        info.RedirectStandardError = true;
        info.Environment["GAME_DATA_DIR"] = run.DataDir;
        // Every run gets the same seed, 7.
        info.Environment["GAME_RANDOM_SEED"] = "7";
        if (remoteSettings != null) info.Environment["GAME_REMOTE_SETTINGS"] = remoteSettings;
        using (Process p = Process.Start(info))
        {
            p.StandardInput.Write(script);
            p.StandardInput.Close();
            string error = null;
            // Stderr is read asynchronously while stdout is read to its end; reading both pipes
            // one after the other can deadlock once the unread pipe fills.
            p.ErrorDataReceived += (s, e) => { if (e.Data != null) error += e.Data + "\n"; };
            p.BeginErrorReadLine();
            run.Output = p.StandardOutput.ReadToEnd();
            // ReadToEnd returns when stdout closes; a player still running 180 s later is killed.
            if (!p.WaitForExit(180000)) p.Kill();
            // Stderr goes after all of stdout, so exception text there still fails the
            // DoesNotContain checks.
            run.Output += error;
        }
        return run;
    }

    /// <summary>The output from the n-th "> command" echo that starts with prefix on.</summary>
    public string After(string command, int n = 1)
    {
        int at = -1;
        // Each search starts one character past the previous hit, so n = 2 gives the second echo.
        for (int i = 0; i < n; i++) at = Output.IndexOf("> " + command, at + 1, StringComparison.Ordinal);
        return at < 0 ? "" : Output.Substring(at);
    }

    /// <summary>What the n-th show printed.</summary>
    public string Show(int n)
    {
        string rest = After("show", n);
        // Starting at index 1 skips the echo's own start, and the text ends where the next command
        // echo begins, or at the end of the output.
        int end = rest.IndexOf("\n> ", 1, StringComparison.Ordinal);
        return end < 0 ? rest : rest.Substring(0, end);
    }
}
