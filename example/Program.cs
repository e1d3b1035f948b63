// The start: plays the typed actions of standard input, one a line, until its end or Application.Quit.
Host host = new Host();
string line;
while (!UnityEngine.Application.hasQuit && (line = System.Console.ReadLine()) != null)
    System.Console.Write(host.Do(line));
