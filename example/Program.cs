using System;

// The example: builds the scene, runs its first frame, then answers typed commands, one a line.
Scene.Build();
Scene.Frame();
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine(Scene.Do(line));
}
