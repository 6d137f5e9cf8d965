// Starts the game at its menu and plays it from typed commands, one a line, until the input ends.
Host.Start();

// ReadLine gives null when input ends, which ends the loop.
for (string line; (line = System.Console.ReadLine()) != null;)
{
    Host.Command(line);
}
