// Um teste por tarefa do jogo, pelas cenas do exemplo, e as regras em que elas se apoiam.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Exemplo;
using static UnityEngine.PlayerLoop;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit makes a new instance per test, but PlayerLoop, Time, Input and the preferences path are
/// static and shared, so tests cannot run in parallel and Time.time keeps growing across them.
/// </summary>
public class Testes
{
    GameObject player, voador;

    public Testes()
    {
        // Each test gets its own new, empty preferences file, so no Highscore exists at the start.
        PlayerPrefs.path = Path.GetTempFileName();
        // Axes keep their values from the previous test, so both are put back to rest.
        Input.SetAxis("Vertical", 0);
        Input.SetAxis("Horizontal", 0);
        Registra();
    }

    /// <summary>
    /// One Step is enough because the load runs at its end; player and voador come back null in
    /// scenes without those objects.
    /// </summary>
    void Carrega(string cena)
    {
        SceneManager.LoadScene(cena);
        Step();
        (player, voador) = (Acha("Player"), Acha("Voador"));
    }

    static string Cena => SceneManager.GetActiveScene().name;
    static GameObject Acha(string nome) => GameObject.Find(nome);
    static GameObject[] Clones(string nome) => objects.Where(o => o.name == nome + "(Clone)").ToArray();
    Vector3 Seguindo => new Vector3(player.transform.position.x, player.transform.position.y, -10);

    // o jogo sem o voador, que alcançaria o carro parado
    void Jogo()
    {
        Carrega("jogo");
        // An inactive object is skipped by the updates, by physics and by GameObject.Find.
        voador.SetActive(false);
    }

    // o carro bate num obstáculo com esses pontos
    void Morre(int pontos)
    {
        Jogo();
        ScoreTextoScript.Instance.AddScore(pontos);
        // The obstacle clone overlaps the car, and since the car has a Rigidbody2D, the physics
        // part of the next Step sends OnTriggerEnter2D to both.
        Object.Instantiate(voador.GetComponent<VoadorScript>().obsPrefab, player.transform.position, Quaternion.identity);
        Step();
    }

    [Fact]
    public void SplashAcendeEChamaOMenu()
    {
        Carrega("splash");
        Joga(1);
        // One second into the splash, the image's alpha lies between 0.2 and 0.3; the menu
        // replaces it between the next two checks.
        Assert.InRange(Acha("Splash").GetComponent<Image>().color.a, 0.2f, 0.3f);
        Joga(4.65f);
        Assert.Equal("splash", Cena);
        Joga(0.2f);
        Assert.Equal("menu", Cena);
    }

    [Fact]
    public void MenuMostraOHighscoreOuEscondeOTexto()
    {
        Carrega("menu");
        // GameObject.Find sees only active objects, so null means the text is hidden or gone.
        Assert.Null(Acha("Highscore"));
        PlayerPrefs.SetInt("Highscore", 1500);
        Carrega("menu");
        Assert.Equal("highscore 1500", Acha("Highscore").GetComponent<Text>().text);
    }

    [Fact]
    public void BotoesDoMenuJogamESaem()
    {
        Carrega("menu");
        var gui = Acha("Canvas").GetComponent<GUIScript>();
        bool saiu = false;
        Application.quitting += () => saiu = true;
        gui.Quit();
        Assert.True(saiu);
        gui.Carrega("jogo");
        Step();
        Assert.Equal("jogo", Cena);
    }

    [Fact]
    public void VerticalAceleraEHorizontalVira()
    {
        Jogo();
        var motor = player.GetComponent<PlayerScript>().aSourceSFX;
        Input.SetAxis("Vertical", 1);
        Joga(1);
        Assert.Equal(0.6f, motor.volume);
        Assert.InRange(player.transform.position.y, 5.7f, 5.8f);
        Input.SetAxis("Vertical", 0);
        Input.SetAxis("Horizontal", 1);
        Joga(0.5f);
        Assert.Equal(0.2f, motor.volume);
        Assert.True(player.GetComponent<Rigidbody2D>().rotation < -20 && player.transform.position.x > 0.3f);
    }

    [Fact]
    public void MusicaTocaDesdeOInicio()
    {
        Jogo();
        // The extra Step lets Start run, which happens only on the first Step after the load.
        Step();
        var playerScript = player.GetComponent<PlayerScript>();
        Assert.Contains(playerScript.aSourceMus.clip, playerScript.musicas);
        Assert.True(playerScript.aSourceMus.isPlaying);
    }

    [Fact]
    public void PickValeQuinhentosEOutroVemACada12Segundos()
    {
        Jogo();
        Step();
        var pick = Assert.Single(Clones("Pick"));
        // The first pick stands on one of the four placeholders around the car.
        Assert.Contains(pick.transform.position, Enumerable.Range(0, 4).Select(i => player.transform.GetChild(i).position));
        player.transform.position = pick.transform.position;
        Step();
        var texto = Acha("TextoFeedback(Clone)");
        Assert.Equal(("500", "+500"), (Acha("Score").GetComponent<Text>().text, texto.GetComponent<Text>().text));
        float y = texto.transform.position.y;
        Joga(1);
        Assert.True(texto.transform.position.y > y);
        Joga(1.1f);
        // 2.1 s after the pickup, both the feedback text and the pick are gone, and a new pick
        // appears within the next 10 s.
        Assert.Empty(Clones("TextoFeedback").Concat(Clones("Pick")));
        Joga(10);
        Assert.Single(Clones("Pick"));
    }

    [Fact]
    public void PickPiscaACada4Segundos()
    {
        Jogo();
        Joga(3.9f);
        var animator = Clones("Pick")[0].GetComponent<Animator>();
        Assert.Empty(animator.triggers);
        Joga(4.2f);
        // There is no blink by 3.9 s and there are two by 8.1 s, which fits one every 4 s.
        Assert.Equal(new[] { "Pisca", "Pisca" }, animator.triggers);
    }

    [Fact]
    public void ObstaculoMataOCarro()
    {
        Morre(500);
        Assert.Equal("Efeito", player.GetComponent<SpriteRenderer>().material.name);
        Assert.Equal(500, PlayerPrefs.GetInt("Highscore"));
        Input.SetAxis("Vertical", 1);
        Joga(1.5f);
        // Full throttle no longer moves the dead car from the origin, while the music slows and
        // the camera zooms out past 15.
        Assert.Equal(new Vector3(), player.transform.position);
        Assert.True(player.GetComponent<PlayerScript>().aSourceMus.pitch < 0.9f && Camera.main.orthographicSize > 15);
        Joga(1.4f);
        Assert.Equal("jogo", Cena);
        Joga(0.2f);
        Assert.Equal("menu", Cena);
    }

    [Fact]
    public void EscapeVoltaAoMenu()
    {
        Jogo();
        // The press counts only from the next Step, when Input.NextFrame moves pressed keys into
        // those GetKeyDown reports.
        Input.PressKey(KeyCode.Escape);
        Step();
        Assert.Equal("menu", Cena);
    }

    [Fact]
    public void CameraSegueOCarroTrocaOFundoEBalanca()
    {
        Jogo();
        Input.SetAxis("Vertical", 1);
        Joga(1);
        Assert.Equal(Seguindo, Camera.main.transform.position);
        CameraScript.Instance.Balanca(1, 0.5f);
        Step();
        // A 0.5 s shake takes the camera off the car for a moment, and 0.6 s later it follows
        // again.
        Assert.NotEqual(Seguindo, Camera.main.transform.position);
        Joga(0.6f);
        Assert.Equal(Seguindo, Camera.main.transform.position);
        Assert.Equal(new Color(1, 0, 0), Camera.main.backgroundColor);
        Joga(11.5f);
        Assert.Equal(new Color(0, 0, 0), Camera.main.backgroundColor);
    }

    [Fact]
    public void PePisaNaFrenteDoCarroELevanta()
    {
        Jogo();
        var pe = Acha("Pe");
        var colisor = pe.GetComponent<Collider2D>();
        Joga(15.1f);
        Assert.Equal(player.transform.GetChild(0).position, pe.transform.position);
        player.transform.position = new Vector3(20, 0, 0); // sai de baixo do pé
        Joga(1.4f);
        // The foot's collider is off while it lifts and back on with full alpha 0.1 s later; the
        // Step after that shakes the camera.
        Assert.False(colisor.enabled);
        Joga(0.1f);
        Assert.True(colisor.enabled && pe.GetComponent<SpriteRenderer>().color.a == 1);
        Step();
        Assert.NotEqual(Seguindo, Camera.main.transform.position);
        Joga(4);
        Assert.False(colisor.enabled);
        Joga(14.2f); // pisa de novo, agora no carro parado
        Assert.Equal("menu", Cena);
    }

    [Fact]
    public void VoadorViraParaOAlvoEVoaAteEle()
    {
        Carrega("jogo");
        player.SetActive(false); // sem o carro para bater
        Vector2 alvo = player.transform.GetChild(0).position;
        Joga(0.1f);
        var direcao = alvo - (Vector2)voador.transform.position;
        // A dot product above 0.99 between transform.up and the direction means the flyer faces
        // the target within about 8 degrees.
        Assert.True(Vector2.Dot(voador.transform.up, direcao.normalized) > 0.99f);
        Joga(1);
        Assert.True(Vector2.Distance(voador.transform.position, alvo) < direcao.magnitude - 3);
        Joga(6.8f);
        // The flyer drops its first obstacle between 7.9 and 8.1 s into the scene.
        Assert.Empty(Clones("Obstaculo"));
        Joga(0.2f);
        Assert.Single(Clones("Obstaculo"));
    }

    [Fact]
    public void HighscoreSoGuardaQuandoMaior()
    {
        Morre(0);
        // A score of 0 never writes the key; 500 under a saved 1000 leaves it, and 1500 replaces
        // it.
        Assert.False(PlayerPrefs.HasKey("Highscore"));
        PlayerPrefs.SetInt("Highscore", 1000);
        Morre(500);
        Assert.Equal(1000, PlayerPrefs.GetInt("Highscore"));
        Morre(1500);
        Assert.Equal(1500, PlayerPrefs.GetInt("Highscore"));
    }

    [Fact]
    public void FundoTrocaDeCorCadaVezMaisCedo()
    {
        Jogo();
        // The foot is switched off so it cannot end the game during the 150 s run of 7500 steps.
        Acha("Pe").SetActive(false);
        var inicios = new List<float>(); // quando o fundo sai do vermelho ou do preto
        for (int i = 0; i < 7500; i++)
        {
            float antes = Camera.main.backgroundColor.r;
            Step();
            // A red channel of exactly 0 or 1 is a settled black or red, so a change away from it
            // marks the start of a transition.
            if (antes % 1 == 0 && Camera.main.backgroundColor.r != antes)
                inicios.Add(Time.time);
        }
        // The gaps between starts, rounded to 0.1 s, must begin at 16 s, never grow, and end at
        // 1.2 s.
        var intervalos = inicios.Zip(inicios.Skip(1), (a, b) => System.MathF.Round(b - a, 1)).ToList();
        Assert.Equal(16, intervalos[0]);
        Assert.Equal(intervalos.OrderDescending(), intervalos);
        Assert.Equal(1.2f, intervalos[^1]);
    }
}
