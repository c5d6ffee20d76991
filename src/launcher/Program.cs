using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

class Program
{
    private const string DEFAULT_SERVER = "203.0.113.10";
    private const string DEFAULT_PASSWORD = "";

    static int Main(string[] args)
    {
        try
        {
            // An empty or whitespace-only argument falls back to the constant, so the check below
            // fires only when the constant itself is blank.
            var server = (args.Length > 0 && !string.IsNullOrWhiteSpace(args[0])) ? args[0] : DEFAULT_SERVER;
            var password = (args.Length > 1 && !string.IsNullOrWhiteSpace(args[1])) ? args[1] : DEFAULT_PASSWORD;

            if (string.IsNullOrWhiteSpace(server))
            {
                Console.WriteLine("Server není nastaven. Přidej IP:PORT jako argument nebo nastav DEFAULT_SERVER v kódu.");
                return 1;
            }

            var url = BuildFiveMUrl(server, password);
            Console.WriteLine("Vytvářím dočasnou HTML stránku, která přesměruje prohlížeč na: " + url);

            // Create temp HTML file that immediately redirects to fivem://
            var tempHtml = Path.Combine(Path.GetTempPath(), $"tallelio_launch_{Guid.NewGuid()}.html");
            // The URL goes verbatim into both hrefs and the script string; the doubled braces are
            // literal braces in the interpolated string.
            var html = $@"<!doctype html>
<html lang='cs'>
<head>
  <meta charset='utf-8'>
  <title>Otevírám FiveM...</title>
  <meta name='viewport' content='width=device-width,initial-scale=1'>
</head>
<body>
  <p>Otevírám FiveM... Pokud se nic nestane, klikni na odkaz níže.</p>
  <p><a id='l' href='{url}'>Připojit na server</a></p>
  <script>
    // nejdřív pokusíme přesměrovat na fivem://
    try {{
      location.href = '{url}';
    }} catch(e) {{}}
    // po 2s nabídneme odkaz, kdyby direct redirect nešel
    setTimeout(function(){{
      document.getElementById('l').style.display = 'inline';
    }}, 2000);
  </script>
  <noscript>
    <p>JavaScript je vypnutý — klikni na tento odkaz: <a href='{url}'>připojit</a></p>
  </noscript>
</body>
</html>";

            File.WriteAllText(tempHtml, html);

            // Open temp html with the default browser
            var startInfo = new ProcessStartInfo(tempHtml)
            {
                UseShellExecute = true
            };
            // With UseShellExecute the OS opens the .html path with its registered program instead
            // of running the path as an executable.
            Process.Start(startInfo);

            // give the browser a moment to start the redirect, then cleanup
            Thread.Sleep(4000);
            // The delete follows the four-second sleep so the browser can load the page first; a
            // failed delete is ignored and still returns 0.
            try { File.Delete(tempHtml); } catch { /* ignore cleanup failure */ }

            return 0;
        }
        catch (Exception ex)
        {
            Console.WriteLine("Chyba: " + ex.Message);
            return 99;
        }
    }

    static string BuildFiveMUrl(string server, string password)
    {
        var escapedServer = Uri.EscapeDataString(server);
        if (string.IsNullOrEmpty(password))
        {
            return "fivem://connect/" + escapedServer;
        }
        return "fivem://connect/" + escapedServer + "?password=" + Uri.EscapeDataString(password);
    }
}
