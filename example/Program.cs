/*
 * Runs the game as a text console. Main loads the scene, then reads one command per line: 'H V S'
 * holds the Horizontal and Vertical axes for S seconds of fixed frames, and 'again' calls the
 * menu's PlayAgain. After each accepted command it prints one State line. Build places the
 * objects, wires the references between their components, and keeps the ones that State and the
 * tests read in static fields, so Load must run before Hold or State.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The engine's part: builds the scene and runs frames with keys held.
public static class Program
{
    public static GameObject Camera, Player, Dog, Cat, GlassWall, SolidWall, MenuObject, TimerObject;

    public static void Main()
    {
        // Makes float.TryParse expect '.' as the decimal point, and State print it, whatever the
        // machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Load();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Compared on the trimmed line, so spaces around 'again' are allowed; anything else
            // that is not three numbers gets the usage message.
            if (line.Trim() == "again")
            {
                MenuObject.GetComponent<Menu>().PlayAgain();
            }
            else if (words.Length == 3 && float.TryParse(words[0], out float h) && float.TryParse(words[1], out float v) && float.TryParse(words[2], out float s))
            {
                Hold(h, v, s);
            }
            else
            {
                Console.WriteLine("expected 'H V S' (such as 1 0 0.5) or 'again'");
                // A bad line runs no frame and prints no state.
                continue;
            }
            Console.WriteLine(State());
        }
    }

    public static void Load()
    {
        // Registers Build under the name first, since LoadScene looks the builder up by that name.
        SceneManager.AddScene("Game", Build);
        SceneManager.LoadScene("Game");
    }

    // Holds the two axes for the given seconds of 0.02 s frames.
    public static void Hold(float horizontal, float vertical, float seconds)
    {
        Input.SetAxis("Horizontal", horizontal);
        Input.SetAxis("Vertical", vertical);
        // The frame count is seconds over 0.02, rounded to nearest: 1 s gives 50 frames, and 0
        // gives none, which only sets the axes.
        for (int i = 0; i < MathF.Round(seconds / Time.fixedDeltaTime); i++)
        {
            Engine.Frame();
        }
    }

    static string State()
    {
        Vector3 c = Camera.transform.position;
        return $"player {At(Player.transform.position)} velocity {At(Player.GetComponent<Rigidbody2D>().velocity)} angle {Player.transform.eulerAngles.z}"
            + $" | camera {At(c)} z {c.z} | dog {At(Dog.transform.position)} | cat {At(Cat.transform.position)}"
            + $" | walls alpha {GlassWall.GetComponent<SpriteRenderer>().color.a} {SolidWall.GetComponent<SpriteRenderer>().color.a}"
            + $" | {TimerObject.GetComponent<Text>().text} | menu {(MenuObject.activeSelf ? "shown" : "hidden")} '{MenuObject.GetComponent<Text>().text}'"
            + $" | timeScale {Time.timeScale}";
    }

    // Two decimals, and never a negative zero.
    static string At(Vector2 v) => $"({MathF.Round(v.x, 2) + 0f}, {MathF.Round(v.y, 2) + 0f})";

    static GameObject Place(string tag, float x, float y)
    {
        GameObject o = new GameObject { tag = tag };
        o.transform.position = new Vector3(x, y);
        return o;
    }

    // Laid out as README.md tells.
    static void Build()
    {
        Player = Place("Player", 0, 0);
        Player.AddComponent<SpriteRenderer>();
        Player.AddComponent<Rigidbody2D>();
        Player.AddComponent<Collider2D>();
        Player.AddComponent<MoveAnim>().sp = 0.6f;

        Camera = Place("MainCamera", 0, 0);
        // Ten units behind the player's plane; the tests expect the camera at the player's
        // position plus (0, 0, -10).
        Camera.transform.position.z = -10;
        Camera.AddComponent<followCharacter>().player = Player;

        // The tests expect the Dog to patrol along x at y 3, and the Cat along y at x -4.
        Dog = Enemy("Dog", 0, 3, false);
        Cat = Enemy("Cat", -4, 0, true);
        // These have colliders only; per the tests, touching the Person gives 'Game Over' and
        // reaching the Backpack wins.
        Place("Person", 0, -4).AddComponent<Collider2D>();
        Place("Backpack", 8, 0).AddComponent<Collider2D>();
        GlassWall = Wall(4, 4, true);
        SolidWall = Wall(-4, 4, false);

        MenuObject = Place("Untagged", 0, 0);
        // Hidden, so the engine gives its Menu no Awake or Start until it is shown.
        MenuObject.SetActive(false);
        Menu menu = MenuObject.AddComponent<Menu>();
        menu.textFinish = MenuObject.AddComponent<Text>();
        menu.textFinish.text = "";
        Player.AddComponent<CharacterMovement>().menu = MenuObject;

        TimerObject = Place("Untagged", 0, 0);
        Timer timer = TimerObject.AddComponent<Timer>();
        timer.timeText = TimerObject.AddComponent<Text>();
        timer.timeText.text = "Time: 60";
        timer.menu = MenuObject;
    }

    static GameObject Enemy(string tag, float x, float y, bool vertical)
    {
        GameObject o = Place(tag, x, y);
        o.AddComponent<Rigidbody2D>();
        o.AddComponent<Collider2D>();
        o.AddComponent<EnemyIASBS>().vertical = vertical;
        return o;
    }

    static GameObject Wall(float x, float y, bool alpha)
    {
        GameObject o = Place("Untagged", x, y);
        o.AddComponent<SpriteRenderer>().color = new Color { r = 0.2f, g = 0.4f, b = 0.6f, a = 1 };
        o.AddComponent<AlphaWall>().alpha = alpha;
        return o;
    }
}
