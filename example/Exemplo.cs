// Faz o papel do Unity: monta as três cenas em código e roda o jogo com comandos digitados.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Exemplo
{
    public static void Main()
    {
        // Typed numbers are parsed, and the F1/F2 output is printed, with a dot as decimal
        // separator whatever the machine's locale, so "0.5" reads as half a second.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Registra();
        bool fim = false;
        // In the stub Application.Quit only raises quitting, so this flag is what ends the command
        // loop, checked before the next line is read.
        Application.quitting += () => fim = true;
        SceneManager.LoadScene("splash");
        // LoadScene only records the name; this first Step builds the splash scene at its end and
        // sends Awake, so the scene exists before any command is read.
        PlayerLoop.Step();

        string linha;
        while (!fim && (linha = Console.ReadLine()) != null)
        {
            var p = linha.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // The jogo scene also has a Canvas, but it has no GUIScript, so gui is null there too.
            var gui = GameObject.Find("Canvas")?.GetComponent<GUIScript>(); // os botões só existem no menu
            // A lone number advances that many seconds and prints the state; an axis value is
            // taken only within -1 to 1, and any other line, including Jogar or Sair outside the
            // menu, prints the help.
            if (p is [var s] && float.TryParse(s, out float segundos))
            {
                Joga(segundos);
                Mostra();
            }
            else if (p is ["Vertical" or "Horizontal", var v] && float.TryParse(v, out float valor) && Math.Abs(valor) <= 1)
                Input.SetAxis(p[0], valor);
            else if (p is ["Escape"])
                Input.PressKey(KeyCode.Escape);
            else if (p is ["Jogar"] && gui != null)
                gui.Carrega("jogo");
            else if (p is ["Sair"] && gui != null)
                gui.Quit();
            else
                Console.WriteLine("comandos: segundos, Vertical V, Horizontal V, Escape, Jogar, Sair");
        }
    }

    public static void Joga(float segundos)
    {
        // Runs the rounded count of 0.02 s frames: 1 gives 50 steps and 0.5 gives 25, while
        // anything under 0.01, or negative, runs none.
        for (int i = 0; i < Math.Round(segundos / Time.deltaTime); i++)
            PlayerLoop.Step();
    }

    // o tempo, a cena e o que cada objeto ativo mostra
    static void Mostra()
    {
        Console.WriteLine($"{Time.time:F2} s, cena {SceneManager.GetActiveScene().name}");
        // Prefabs were taken out of PlayerLoop.objects, so only scene objects and clones are
        // listed; a component with no case below adds nothing to the line.
        foreach (var go in PlayerLoop.objects.Where(o => o.activeSelf))
            Console.WriteLine($"  {go.name} ({go.transform.position.x:F1}, {go.transform.position.y:F1})" + string.Concat(
                go.GetComponents<Component>().Select(c => c switch
                {
                    Text t => $" texto \"{t.text}\" cor {t.color}",
                    Image i => $" cor {i.color}",
                    SpriteRenderer r => $" cor {r.color} material {r.material.name}",
                    Camera cam => $" tamanho {cam.orthographicSize:F1} fundo {cam.backgroundColor}",
                    AudioSource a => $" som {a.clip?.name}{(a.isPlaying ? "" : " parado")} pitch {a.pitch:F2} volume {a.volume:F1}",
                    Animator anim => $" gatilhos [{string.Join(", ", anim.triggers)}]",
                    Collider2D col => col.enabled ? " colisor ligado" : " colisor desligado",
                    _ => ""
                })));
    }

    /// <summary>
    /// SceneManager keeps the last builder given for a name, so calling this again, as every test
    /// does, changes nothing.
    /// </summary>
    public static void Registra()
    {
        SceneManager.AddScene("splash", () => Objeto("Splash").Com<Image>().Com<SplashScript>());
        SceneManager.AddScene("menu", Menu);
        SceneManager.AddScene("jogo", Jogo);
    }

    static void Menu()
    {
        var canvas = Objeto("Canvas").Com<GUIScript>(); // Jogar chama Carrega("jogo"), Sair chama Quit()
        // The tests expect GameObject.Find not to see this object while no Highscore is saved.
        Objeto("Highscore", pai: canvas).Com<Text>().Com<ScoreScript>();
    }

    static void Jogo()
    {
        var canvas = Objeto("Canvas");
        Objeto("Score", pai: canvas).Com<Text>().Com<ScoreTextoScript>().GetComponent<Text>().text = "0";

        // These three are templates kept out of the loop: PlayerScript gets Pick and
        // TextoFeedback, VoadorScript gets Obstaculo, and only their clones take part in play.
        var pick = Prefab("Pick", "Pick").Com<SpriteRenderer>().Com<CircleCollider2D>().Com<Animator>().Com<PickScript>();
        var textoFeedback = Prefab("TextoFeedback").Com<RectTransform>().Com<Text>();
        var obstaculo = Prefab("Obstaculo", "Obstaculo").Com<SpriteRenderer>().Com<CircleCollider2D>();

        var player = Objeto("Player", "Player").Com<SpriteRenderer>().Com<CircleCollider2D>().Com<AudioSource>().Com<AudioSource>();
        player.AddComponent<Rigidbody2D>().drag = 2;
        // GetComponents returns the sources in the order they were added: the first goes to
        // aSourceMus, and the second, playing the Motor clip, goes to aSourceSFX.
        var sons = player.GetComponents<AudioSource>();
        sons[1].clip = new AudioClip { name = "Motor" };
        sons[1].Play();
        var playerScript = player.AddComponent<PlayerScript>();
        (playerScript.velocidade, playerScript.curva) = (20, 1);
        (playerScript.pickPrefab, playerScript.textoFeedback) = (pick, textoFeedback);
        playerScript.musicas = new[] { new AudioClip { name = "Musica1" }, new AudioClip { name = "Musica2" } };
        (playerScript.aSourceMus, playerScript.aSourceSFX) = (sons[0], sons[1]);
        playerScript.efeitoMaterial = new Material { name = "Efeito" };
        // placeholders em volta do carro; o filho 0 é a frente, onde o pé pisa
        foreach (var (nome, x, y) in new[] { ("Frente", 0, 3), ("Esquerda", -4, 0), ("Direita", 4, 0), ("Tras", 0, -4) })
            Objeto(nome, pai: player).transform.localPosition = new Vector3(x, y, 0);

        var cam = Objeto("Main Camera", "MainCamera").Com<CameraScript>().AddComponent<Camera>();
        (cam.orthographicSize, cam.backgroundColor) = (10, new Color(1, 0, 0));

        Objeto("Pe", "Obstaculo").Com<SpriteRenderer>().Com<PeScript>().AddComponent<CircleCollider2D>().radius = 3;

        var voador = Objeto("Voador", "Obstaculo").Com<CircleCollider2D>();
        voador.transform.position = new Vector3(12, -12, 0);
        voador.AddComponent<Rigidbody2D>().drag = 1;
        var voadorScript = voador.AddComponent<VoadorScript>();
        (voadorScript.velocidade, voadorScript.obsPrefab) = (8, obstaculo);
    }

    /// <summary>
    /// The GameObject constructor already adds the object to PlayerLoop.objects; a child keeps its
    /// local position, so its world position follows the parent's.
    /// </summary>
    static GameObject Objeto(string nome, string tag = "Untagged", GameObject pai = null)
    {
        var go = new GameObject(nome) { tag = tag };
        if (pai != null)
            go.transform.SetParent(pai.transform, false);
        return go;
    }

    // fora da cena: só os clones dele entram
    static GameObject Prefab(string nome, string tag = "Untagged")
    {
        var go = Objeto(nome, tag);
        // Instantiate builds each clone through the GameObject constructor, which registers it, so
        // the clone is live while this template stays out.
        PlayerLoop.objects.Remove(go);
        return go;
    }

    /// <summary>
    /// Returns the GameObject rather than the new component, so additions can be chained while a
    /// scene is built.
    /// </summary>
    static GameObject Com<T>(this GameObject go) where T : Component, new()
    {
        go.AddComponent<T>();
        return go;
    }
}
