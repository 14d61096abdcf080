/*
 * Plays levels and checks the countdown, scoring, traffic, steering, road recycling, weapons,
 * crashes and the camera by running the engine for set times and reading positions, labels and
 * components. Play loads a level with a chosen car and runs past the countdown; Give then places
 * one pooled car relative to the player and returns it, so the test can follow that car's
 * MoveForward, Rigidbody and CarMove.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : SceneTest
{
    /// <summary>
    /// Named by GameManager.curCar, so it finds whichever car Play loaded.
    /// </summary>
    static Transform Player => GameObject.Find("player" + GameManager.curCar).transform;

    /// <summary>Loads the level with the car and plays past the countdown.</summary>
    static void Play(int level, int car = 0, bool traffic = false)
    {
        GameManager.curCar = car;
        Load(level);
        // With the spawners off, only the cars a test gives are on the road.
        if (!traffic) GameObject.Find("spawners").SetActive(false);
        // The countdown panel is gone by 3.25 seconds, so 3.3 seconds start every run in play.
        Engine.Run(3.3f);
    }

    static GameObject[] Cars(string kind = "civilian") => GameObject.FindGameObjectsWithTag(kind);

    /// <summary>A pooled car started dz ahead of the player and dx to its side.</summary>
    static GameObject Give(float dx, float dz, float speed, string kind = "civilian")
    {
        Vector3 at = Player.position + new Vector3(dx, 0, dz);
        GameManager.Instance.laneProb = 1000000;
        CarPooler.Instance.GiveCar(at, Quaternion.identity, speed, 1);
        // Single throws unless exactly one car sits within 0.01 of the start point, so two cars
        // given at one spot fail here.
        return Cars(kind).Single(c => Vector3.Distance(c.transform.position, at) < 0.01f);
    }

    [Fact]
    public void CountdownThenScoreDistanceAndSpeedRunWithTheChosenCar()
    {
        // On level 2 with car 1 the countdown reads 3 at 0.25 s and 1 at 2.25 s, and ends by 3.25
        // s at 90.3 MPH.
        GameManager.curCar = 1;
        Load(2);
        Engine.Run(0.25f);
        Assert.Equal("3", Label("countdown"));
        Engine.Run(2);
        Assert.Equal("1", Label("countdown"));
        Assert.Null(GameObject.Find("player0"));
        Engine.Run(1);
        Assert.Null(GameObject.Find("countdownPanel"));
        Assert.Equal("90.3 MPH", Label("speed"));
        int score = int.Parse(Label("score"));
        float z = Player.position.z;
        Engine.Run(1);
        // One second of play adds 500 to the score and about 90 units of forward travel.
        Assert.Equal(score + 500, int.Parse(Label("score")));
        Assert.InRange(Player.position.z - z, 89, 92);
        Assert.Equal("0.05 MI", Label("distance"));
        Engine.Run(2);
        Assert.Equal("90.6 MPH", Label("speed"));
    }

    [Fact]
    public void TrafficComesAheadInLanesAfterTheCountdownAndFollowsThePhases()
    {
        GameManager.curCar = 0;
        Load(1);
        while (Cars().Length == 0) Engine.Frame();
        Assert.True(GameManager.started);
        GameObject car = Cars().Single();
        // The lane is the one marker whose x lies within 0.1 of the car's; Single fails if none or
        // two match.
        int lane = Enumerable.Range(0, 4).Single(i => System.Math.Abs(GameObject.Find("lane" + i).transform.position.x - car.transform.position.x) < 0.1f);
        Assert.Equal(GameManager.Instance.laneSpeeds[lane], car.GetComponent<MoveForward>().speed);
        Assert.InRange(car.transform.position.z - Player.position.z, 148, 152);
        // The spawn gap starts at 1 to 9 seconds and after 15 seconds narrows to 1 to 5.
        Assert.Equal((1f, 9f), (CarSpawnRate.minTime, CarSpawnRate.maxTime));
        Engine.Run(15);
        Assert.Equal((1f, 5f), (CarSpawnRate.minTime, CarSpawnRate.maxTime));

        Play(3);
        Give(0, 100, 80, "military");
        // Level 3 gives military cars, so no civilian car is found.
        Assert.Empty(Cars());
        GameManager.Instance.laneProb = 1;
        // With laneProb 1 a car given 7.5 left of the player moves within two seconds to 2.5 left,
        // to two decimals.
        CarPooler.Instance.GiveCar(Player.position + new Vector3(-7.5f, 0, 100), Quaternion.identity, 80, 0);
        Engine.Run(2);
        Assert.Equal(Player.position.x - 2.5f, Cars("military").Min(c => c.transform.position.x), 2);
        // Ten more requests still leave four military cars.
        for (int i = 0; i < 10; i++) CarPooler.Instance.GiveCar(Player.position + new Vector3(0, 50, 100), Quaternion.identity, 80, 1);
        Assert.Equal(4, Cars("military").Length);
    }

    [Fact]
    public void TiltOrSliderSteersWithinTheBarriersAndASwingScreeches()
    {
        Play(1);
        AudioSource engine = Player.GetComponent<AudioSource>();
        Input.acceleration = new Vector3(0.3f, 0, 0);
        Engine.Run(0.5f);
        Assert.True(Player.position.x > -276);
        Assert.True(GameObject.Find("body").transform.rotation.z > 0.05f);
        Engine.Run(2);
        // Holding the tilt leaves the car between -270 and -269.38 after 2.5 seconds; reversing it
        // plays a screech on the engine source.
        Assert.InRange(Player.position.x, -270, -269.38f);
        int screeches = engine.oneShots;
        Input.acceleration = new Vector3(-0.3f, 0, 0);
        Engine.Run(0.4f);
        Assert.True(engine.oneShots > screeches);

        GameManager.analogOn = true;
        Play(1);
        Input.acceleration = new Vector3(0.3f, 0, 0);
        Engine.Run(0.5f);
        // With analog steering the tilt leaves the car at -278.5; only the slider moves it.
        Assert.Equal(-278.5f, Player.position.x, 1);
        Scenes.slider.value = -0.3f;
        Engine.Run(0.5f);
        Assert.True(Player.position.x < -280);
    }

    static float[] Road() => new[] { 0, 1, 2 }.Select(i => GameObject.Find("road" + i).transform.position.z).OrderBy(z => z).ToArray();

    [Fact]
    public void PassedRoadMovesAheadAndPassedCarsGoBackToThePool()
    {
        Play(1);
        GameObject car = Give(-2.5f, 10, 20);
        float rear = Road()[0];
        while (Road()[0] == rear) Engine.Frame();
        // The rear piece jumps 600 ahead, 200 past the front one, once the player is 95 to 100
        // past it.
        Assert.Equal(new[] { rear + 200, rear + 400, rear + 600 }, Road());
        Assert.InRange(Player.position.z, rear + 95, rear + 100);
        Engine.Run(1);
        // Once passed, the car goes back to the pool, inactive at z -999.
        Assert.False(car.activeSelf);
        Assert.Equal(-999, car.transform.position.z);
    }

    [Fact]
    public void GunFireDrainsHeatAndWrecksWhatItHits()
    {
        PlayerPrefs.SetInt("minigunDamage", 50);
        Play(1);
        Image heat = GameObject.Find("heat").GetComponent<Image>();
        Animator gun = GameObject.Find("body").GetComponent<Animator>();
        Tap("fire");
        Engine.Run(0.5f);
        float hot = heat.fillAmount;
        Assert.True(hot < 0.8f && gun.GetBool("firing"));
        Tap("release");
        Engine.Run(0.5f);
        Assert.True(heat.fillAmount > hot && !gun.GetBool("firing"));
        Tap("fire");
        Engine.Run(2);
        // Two seconds of steady fire stop the gun by itself.
        Assert.False(gun.GetBool("firing"));
        Engine.Run(2);

        GameObject car = Give(0, 40, 82);
        Tap("fire");
        Engine.Run(0.12f);
        // At 0.12 s the hit car only smokes and still drives; by 0.22 s it is wrecked.
        Assert.True(car.GetComponentInChildren<ParticleEmitter>().emit);
        Assert.True(car.GetComponent<MoveForward>().enabled);
        Engine.Run(0.1f);
        Assert.False(car.GetComponent<MoveForward>().enabled);
        Assert.Equal("+110", Label("hitScore"));
        Transform explosion = GameObject.Find("explosion(Clone)").transform;
        Assert.True(explosion.GetComponent<ParticleSystem>().isPlaying);
        Assert.InRange(explosion.position.z - car.transform.position.z, -2.5f, 0);
    }

    [Fact]
    public void TankCannonPushesAndDamagesEveryCarInItsBlastRadius()
    {
        PlayerPrefs.SetInt("turretDamage", 150);
        Play(1, 2);
        GameObject hit = Give(0, 60, 82), near = Give(11, 60, 82), far = Give(16, 60, 82);
        Tap("fire");
        // The shell pushes the struck car forward and the one 11 aside sideways, wrecking both;
        // the one 16 aside is untouched.
        Assert.True(hit.GetComponent<Rigidbody>().velocity.z > 0 && near.GetComponent<Rigidbody>().velocity.x > 0);
        Assert.False(hit.GetComponent<MoveForward>().enabled || near.GetComponent<MoveForward>().enabled);
        Assert.True(far.GetComponent<MoveForward>().enabled);
        Assert.Equal(Vector3.zero, far.GetComponent<Rigidbody>().velocity);
        Assert.Equal("+120", Label("hitScore"));
        Engine.Run(2.05f);
        Assert.Equal(0, Find<Image>("heat").fillAmount);
    }

    [Fact]
    public void RocketWrecksTheFirstCarAndReloadsByItsLevel()
    {
        PlayerPrefs.SetInt("firstmissile", 3);
        Play(1);
        GameObject first = Give(0, 100, 82), second = Give(0, 110, 82);
        Tap("rocket");
        // While the rocket flies, both rocket buttons refuse taps.
        Assert.Equal("rocketbig is not interactable", Scenes.Tap("rocketbig"));
        Engine.Run(1.7f);
        Assert.False(first.GetComponent<MoveForward>().enabled);
        Assert.True(second.GetComponent<MoveForward>().enabled);
        Assert.Null(GameObject.Find("missile(Clone)"));
        Assert.Equal("rocket is not interactable", Scenes.Tap("rocket"));
        Engine.Run(0.3f);
        first.GetComponent<CarMove>().TeleportContact();
        second.GetComponent<CarMove>().TeleportContact();
        Tap("increload");
        Tap("rocketbig");
        // After increload, the small rocket is still locked 0.85 s after the big one fires and
        // takes a tap at 1.0 s.
        Engine.Run(0.85f);
        Assert.Equal("rocket is not interactable", Scenes.Tap("rocket"));
        Engine.Run(0.15f);
        Tap("rocket");
    }

    [Fact]
    public void CrashSlowsTimeThenShowsTheScoreboardAndPays()
    {
        PlayerPrefs.SetInt("cash", 1000);
        PlayerPrefs.SetInt("minigunDamage", 100);
        Play(1);
        Give(0, 60, 82);
        Tap("fire");
        Engine.Run(0.2f);
        Tap("release");
        Assert.Equal(1, Time.timeScale);
        Engine.Run(1);
        // A second after wrecking a car, time already runs at 0.7 with no scoreboard shown.
        Assert.Equal(0.7f, Time.timeScale);
        Assert.Null(GameObject.Find("scoreboard"));
        AudioSource crashSound = GameObject.Find("CARAUDIO").GetComponent<AudioSource>();
        int sounds = crashSound.oneShots;
        Engine.Run(0.8f);
        CarPooler.Instance.GiveCar(Player.position, Quaternion.identity, 0, 1);
        Engine.Run(0.1f);
        Assert.Equal(sounds + 1, crashSound.oneShots);
        Engine.Run(2);
        // Two seconds after the crash time stops; cashEarned is the 30 for one car plus
        // cashDistance, within 1, added to the saved 1000.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("DESTROYED CARS: 1", Label("crashesFinal"));
        Assert.Equal("30", Label("cashCrashes"));
        int earned = int.Parse(Label("cashEarned"));
        Assert.InRange(earned - 30 - int.Parse(Label("cashDistance")), -1, 1);
        Assert.Equal(1000 + earned, PlayerPrefs.GetInt("cash"));
        Assert.Equal("" + (1000 + earned), Label("cash"));
        Assert.Equal("NEW HIGH SCORE", Label("newHiscore"));
        Assert.Equal(Label("finalScore"), "" + PlayerPrefs.GetInt("1hiscore"));
    }

    [Fact]
    public void TankShieldsTakeFiveHitsAndTheSixthWrecksIt()
    {
        Play(1, 2);
        // Each of five stopped cars ahead removes one shield, shield0 to shield4, and bounces
        // forward; only the sixth crash slows time.
        for (int hit = 0; hit < 5; hit++)
        {
            GameObject car = Give(0, 5, 0);
            Engine.Run(0.1f);
            Assert.Null(GameObject.Find("shield" + hit));
            Assert.True(car.GetComponent<Rigidbody>().velocity.z > 0);
            car.GetComponent<CarMove>().TeleportContact();
        }
        Assert.Equal(1, Time.timeScale);
        Give(0, 5, 0);
        Engine.Run(0.1f);
        Assert.Equal(0.7f, Time.timeScale);
    }

    [Fact]
    public void CameraGlidesToItsPlaceThenFollowsTheWreck()
    {
        Play(1);
        Transform cam = GameObject.Find("camera").transform;
        Assert.True(Vector3.Distance(cam.position, GameObject.Find("camPlay").transform.position) < 0.2f);
        Give(0, 20, 0);
        Engine.Run(0.5f);
        // After a crash the camera leaves its parent and keeps moving, staying 30 to 60 from the
        // player.
        Assert.Null(cam.parent);
        Vector3 was = cam.position;
        Engine.Run(1);
        Assert.True(Vector3.Distance(cam.position, was) > 1);
        Assert.InRange(Vector3.Distance(cam.position, Player.position), 30, 60);
    }
}
