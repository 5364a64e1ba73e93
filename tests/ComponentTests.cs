using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;
using static StandIn.Engine;

public class ComponentTests
{
    /// <summary>
    /// Places a new object on the x axis at the given x, under an optional parent, so that
    /// distances to an object at 0 equal x.
    /// </summary>
    static Transform At(string name, float x, Transform parent = null)
    {
        Transform obj = Obj(name, parent).transform;
        obj.position = new Vector3(x, 0f, 0f);
        return obj;
    }

    [Fact]
    public void TimerCountsDownToTimeupAndUp()
    {
        Play.Empty();
        Timer timer = Add<Timer>("Clock");
        Text text = Label("Time");
        // The countdown starts at 2 s, so 1.5 s in it shows one second left, and by 5.5 s it has
        // hit zero and set the level to Timeup.
        timer.StartCoroutine(timer.Decrementer(text, 2));
        Run(1.5f);
        Assert.Equal("00:01", text.text);
        Run(4f);
        Assert.Equal(GameData.GamePlayProcess.Timeup, GameData.Level.process);
        Assert.Equal(0, GameData.Level.timeSeconds);
        Assert.Equal("00:00", text.text);
        GameData.Level.process = GameData.GamePlayProcess.running;
        Timer up = Add<Timer>("Stopwatch");
        // Counting up from 0, 2.5 s gives 2 whole seconds.
        up.StartCoroutine(up.Incrementer(text));
        Run(2.5f);
        Assert.Equal(2, GameData.Level.timeSeconds);
        Assert.Equal("00:02", text.text);
        GameData.Level.timeSeconds = 0;
        // 125 s splits into 2 minutes and 5 seconds, each padded to two digits: "02:05".
        Timer.TimeProperties time = timer.DivideSeconds(125);
        Assert.Equal("02:05", time.strings.minutes + time.strings.separater + time.strings.seconds);
    }

    [Fact]
    public void AnimateItMovesAlongItsLegsAfterTrigger()
    {
        Play.Empty();
        AnimateIt animate = Add<AnimateIt>("Car");
        animate.positionAndSpeed = new[] { new Vector3(1f, 0f, 0f), new Vector3(0f, 0f, 1f) };
        animate.accelerationStep = 0.5f;
        animate.loop = true;
        Transform car = animate.transform;
        // Before trigger is set, the object does not move.
        Run(0.5f);
        Assert.Equal(Vector3.zero, car.position);
        animate.trigger = true;
        Run(0.1f);
        float first = car.position.x;
        Run(0.1f);
        // The second 0.1 s covers more ground than the first, so speed grows by accelerationStep
        // while moving.
        Assert.True(car.position.x - first > first);
        Collider wall = Add<Collider>("Wall");
        wall.gameObject.tag = "TriggerObject";
        // Hitting an object tagged TriggerObject moves on to the next leg: x stops changing and z
        // grows.
        car.gameObject.SendMessage("OnTriggerEnter", wall);
        float x = car.position.x;
        Run(0.2f);
        Assert.Equal(x, car.position.x);
        Assert.True(car.position.z > 0f);
        // With loop on, a second hit past the last leg goes back to the first, so x grows again.
        car.gameObject.SendMessage("OnTriggerEnter", wall);
        Run(0.2f);
        Assert.True(car.position.x > x);
    }

    [Fact]
    public void ChangeObjectOnLevelSwapsBySavedLevel()
    {
        Play.Empty();
        PlayerPrefs.SetInt("CurrentLevel_City", 6);
        GameObject[] swapped = new GameObject[6];
        int[] levels = { 6, 7, 6 };
        // Three components swap a default object off and a special object on. Pair i sits at slots
        // 2i and 2i+1 of swapped; the levels are 6, 7, 6 and only the first two are permanent.
        for (int i = 0; i < 3; i++)
        {
            ChangeObjectOnLevel change = Add<ChangeObjectOnLevel>("Change" + i);
            change.level = levels[i];
            change.changePermanent = i < 2;
            change.objectsToOff = new[] { swapped[2 * i] = Obj("Default") };
            change.objectsToOn = new[] { swapped[2 * i + 1] = Obj("Special", null, false) };
        }
        GameData.Level.mode = GameData.GameMode.Underground;
        Frame();
        // Components 0 and 2 both match saved level 6, but in Underground mode only the permanent
        // one swaps. Component 1 wants level 7 and keeps its defaults.
        Assert.Equal(new[] { false, true, true, false, true, false }, swapped.Select(o => o.activeSelf));
    }

    [Fact]
    public void DecalSizeManagerGivesUnitWorldScale()
    {
        Play.Empty();
        Transform wall = Obj("Wall").transform;
        wall.localScale = new Vector3(2f, 4f, 2f);
        Transform decal = Add<DecalSizeManager>("Decal").transform;
        decal.parent = wall;
        Frame();
        // Under a wall scaled (2, 4, 2), a world scale of one means the decal's local scale became
        // (0.5, 0.25, 0.5), and it kept its parent.
        Assert.Equal(Vector3.one, decal.lossyScale);
        Assert.Same(wall, decal.parent);
    }

    [Fact]
    public void DestroyRemovesAfterTheDelayAndOnAnEmptyParent()
    {
        Play.Empty();
        GameObject shell = Add<Destroy>("Shell").gameObject;
        shell.GetComponent<Destroy>().delay = 1f;
        Transform group = Obj("Group").transform;
        Transform member = Obj("Member", group).transform;
        DestroyThisOnZeroChild watcher = Add<DestroyThisOnZeroChild>("Watcher");
        watcher.objectsParent = group;
        Run(0.9f);
        // The bool conversion of a Unity object is false once it is destroyed. With a 1 s delay
        // the object is alive at 0.9 s and gone at 1.1 s.
        Assert.True(shell);
        Run(0.2f);
        Assert.False(shell);
        // Unparenting the only member empties the group. The watcher survives 0.3 s more, and it
        // is gone by 0.8 s.
        member.parent = null;
        Run(0.3f);
        Assert.True(watcher);
        Run(0.5f);
        Assert.False(watcher);
    }

    [Fact]
    public void MaterialHighlightPulsesAndTurnsOff()
    {
        Play.Empty();
        MaterialHighlight highlight = Add<MaterialHighlight>("Barrel");
        highlight.renderer = highlight.gameObject.AddComponent<MeshRenderer>();
        highlight.highlightColor = new Color(1f, 0.5f, 0f);
        Material material = highlight.renderer.material;
        Run(1f);
        // After 1 s the emission keyword is on and red is near the highlight's full 1. By 2.2 s it
        // has faded below 0.1, and by 3.2 s it has risen above 0.3 again.
        Assert.Contains("_EMISSION", material.keywords);
        Assert.True(material.GetColor("_EmissionColor").r > 0.9f);
        Run(1.2f);
        Assert.True(material.GetColor("_EmissionColor").r < 0.1f);
        Run(1f);
        Assert.True(material.GetColor("_EmissionColor").r > 0.3f);
        // Turning execution off sets the emission to black within one frame.
        highlight.execution = false;
        Frame();
        Assert.Equal(Color.black, material.GetColor("_EmissionColor"));
    }

    [Fact]
    public void MeasureFindsNearestAndFarthest()
    {
        Play.Empty();
        Transform player = At("Player", 0f);
        Transform parent = Obj("Parent").transform;
        // Children at x 5, 1, 9 and 3 are at those distances from the player at 0.
        Transform[] children = new[] { 5f, 1f, 9f, 3f }.Select(x => At("At" + x, x, parent)).ToArray();
        Measure measure = new Measure();
        Assert.Same(children[1], measure.FindNearestObject(player, parent));
        Assert.Same(children[2], measure.FindFarestObject(player, parent));
        // The two nearest come back nearest first: x 1, then x 3.
        Assert.Equal(new[] { children[1], children[3] }, measure.FindNearestObjects(player, parent, 2));
        // Asking for 9 of only 4 children returns all four, farthest first: 9, 5, 3, 1.
        Assert.Equal(new[] { children[2], children[0], children[3], children[1] }, measure.FindFarestObjects(player, parent, 9));
        // A parent with no children gives null.
        Assert.Null(measure.FindNearestObject(player, Obj("Empty").transform));
    }

    [Fact]
    public void ADeadCharacterLeavesItsGroup()
    {
        Play.Empty();
        Transform group = Obj("Group").transform;
        NullItsParent enemy = Add<NullItsParent>("Enemy");
        enemy.transform.parent = group;
        enemy.characterDamageScript = enemy.gameObject.AddComponent<CharacterDamage>();
        Run(0.3f);
        Assert.Equal(1, group.childCount);
        // While hit points stay at their start value the enemy stays in the group. Once they reach
        // 0, it leaves within 0.2 s.
        enemy.characterDamageScript.hitPoints = 0f;
        Run(0.2f);
        Assert.Equal(0, group.childCount);
    }

    [Fact]
    public void ABrokenObjectPutsOutTheFireAndWinsTheLevel()
    {
        Play.Empty();
        GameData.Level.timeSeconds = 10;
        OnLifeEnd life = Add<OnLifeEnd>("Hydrant");
        life.breakableObjectScript = life.gameObject.AddComponent<BreakableObject>();
        life.breakableObjectScript.hitPoints = 0f;
        life.WaterSystem = Obj("Water", null, false);
        life.materialHighlightScript = life.gameObject.AddComponent<MaterialHighlight>();
        life.materialHighlightScript.renderer = life.gameObject.AddComponent<MeshRenderer>();
        StopFire fire = life.fireParent = Add<StopFire>("Fire");
        ParticleSystem flames = fire.gameObject.AddComponent<ParticleSystem>();
        fire.fireParticles = new List<ParticleSystem> { flames };
        fire.fireLights = new List<Light> { fire.gameObject.AddComponent<Light>() };
        fire.fireAudioSource = new List<AudioSource> { fire.gameObject.AddComponent<AudioSource>() };
        fire.fireAudioSource[0].Play();
        // The hydrant starts broken. By 1.9 s its highlight is off, the water is on and the fire
        // is told to stop, though the flames still loop.
        Run(1.9f);
        Assert.False(life.materialHighlightScript.execution);
        Assert.True(life.WaterSystem.activeSelf && fire.stopFire && flames.main.loop);
        // By 2.2 s the flames stop looping and the light is off, while the fire sound plays on.
        Run(0.3f);
        Assert.False(flames.main.loop || fire.fireLights[0].enabled);
        Assert.True(fire.fireAudioSource[0].isPlaying);
        // The sound stops by 3.2 s. The level is still InProcess then, and it counts as succeeded
        // by 3.6 s.
        Run(1f);
        Assert.False(fire.fireAudioSource[0].isPlaying);
        Assert.Equal(GameData.GamePlayProcess.InProcess, GameData.Level.process);
        Run(0.4f);
        Assert.Equal(GameData.GamePlayProcess.succeeded, GameData.Level.process);
    }

    [Fact]
    public void TheFlashFollowsItsRenderer()
    {
        Play.Empty();
        OnOffObject onOff = Add<OnOffObject>("Muzzle");
        onOff.oRespectiveObject = Add<MeshRenderer>("Gun");
        // With the gun turned 90° about y, the flash should point along +x.
        onOff.oRespectiveObject.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        onOff.oGameObject = Obj("Flash", null, false);
        Frame();
        Quaternion roll = onOff.oGameObject.transform.rotation;
        Vector3 forward = roll * new Vector3(0f, 0f, 1f);
        Assert.True(onOff.oGameObject.activeSelf);
        // Rotating forward (0, 0, 1) by the flash rotation gives (1, 0, 0), so the flash faces the
        // gun's way. Its rotation still differs from the gun's.
        Assert.True(Vector3.Distance(new Vector3(1f, 0f, 0f), forward) < 0.001f);
        Assert.NotEqual(onOff.oRespectiveObject.transform.rotation, roll);
        // Disabling the renderer turns the flash off in the next frame.
        onOff.oRespectiveObject.enabled = false;
        Frame();
        Assert.False(onOff.oGameObject.activeSelf);
    }

    [Fact]
    public void OnlyTheNearestLightsStayOnWhileInProgress()
    {
        Play.Empty();
        SceneLightManager manager = Add<SceneLightManager>("Lights");
        manager.player = At("Player", 0f);
        manager.lightsParent = Obj("LightParent").transform;
        manager.findObjects = 2;
        // Lights at x 4, 1, 6 and 2 with the player at 0. With findObjects 2, only x 1 and x 2
        // stay on.
        GameObject[] lights = new[] { 4f, 1f, 6f, 2f }.Select(x => At("Light" + x, x, manager.lightsParent).gameObject).ToArray();
        Frame();
        Assert.Equal(new[] { false, true, false, true }, lights.Select(l => l.activeSelf));
        // From x 6 the distances are 2, 5, 0 and 4, so the lights at 6 and 4 take over within 1.1
        // s.
        manager.player.position = new Vector3(6f, 0f, 0f);
        Run(1.1f);
        Assert.Equal(new[] { true, false, true, false }, lights.Select(l => l.activeSelf));
        // Once the level has succeeded, moving the player back changes no light.
        GameData.Level.process = GameData.GamePlayProcess.succeeded;
        Run(1f);
        manager.player.position = Vector3.zero;
        Run(2f);
        Assert.Equal(new[] { true, false, true, false }, lights.Select(l => l.activeSelf));
    }

    [Fact]
    public void SpawnPlacesThePlayerAndSpawnsInBatchesUpToTheCap()
    {
        Play.Empty();
        Spawn spawn = Add<Spawn>("Spawner");
        Transform point = At("Point", 3f);
        point.rotation = Quaternion.Euler(0f, 45f, 0f);
        SmoothMouseLook look = Add<SmoothMouseLook>("Player");
        GameObject playerParent = Obj("PlayerParent", null, false);
        // The player gets the point's position and rotation, its look script keeps that rotation
        // as the original, and the player parent is switched on.
        spawn.ResetPlayerCooardinates(look.transform, point, playerParent, look);
        Assert.Equal(point.position, look.transform.position);
        Assert.Equal(point.rotation, look.transform.rotation);
        Assert.Equal(point.rotation, look.originalRotation);
        Assert.True(playerParent.activeSelf);
        GameObject enemy = Obj("Enemy");
        Transform few = Obj("Few").transform;
        // Three enemies appear at once, before any time runs. The first lies within 1 of the
        // point's x of 3.
        spawn.StartCoroutine(spawn.StartSpawning(enemy, new[] { point }, 1f, few, 3, 5, 1f));
        Assert.Equal(3, few.childCount);
        Assert.InRange(few.GetChild(0).position.x, 2f, 4f);
        Run(1.1f);
        Transform many = Obj("Many").transform;
        // Only 3 appear at first. Destroying 2 lets 2 more appear, and destroying all lets 2 more
        // appear, then no more. That makes 3 + 2 + 2 = 7 in all, matching the 7 passed, with at
        // most 3 alive at once.
        spawn.StartCoroutine(spawn.StartSpawning(enemy, new[] { point }, 1f, many, 7, 3, 1f));
        Assert.Equal(3, many.childCount);
        Object.Destroy(many.GetChild(0).gameObject);
        Object.Destroy(many.GetChild(1).gameObject);
        Run(1.1f);
        Assert.Equal(3, many.childCount);
        foreach (Transform child in many)
        {
            Object.Destroy(child.gameObject);
        }
        Run(1f);
        Assert.Equal(2, many.childCount);
        Run(2f);
        Assert.Equal(2, many.childCount);
    }

    [Fact]
    public void MainObjectiveShowsTheLevelAndEnemiesWithTimeFrozen()
    {
        Play.Empty();
        PlayerPrefs.SetInt("CurrentLevel_City", 4);
        Text heading = Label("Heading");
        Text body = Label("Body");
        new Notifications.MainObjective().ShowMainObjective(heading, body, 7);
        // The heading shows the saved City level 4, the body names the enemy count 7, and time is
        // frozen at scale 0.
        Assert.Equal("4", heading.text);
        Assert.Equal("There are total 7 enemies. Kill them quickly", body.text);
        Assert.Equal(0f, Time.timeScale);
        // In Underground mode the heading no longer shows the saved City level, and the text asks
        // to save hostages.
        GameData.Level.mode = GameData.GameMode.Underground;
        new Notifications.MainObjective().ShowMainObjective(heading, body, 7);
        Assert.Equal("1", heading.text);
        Assert.Equal("Save hostages before they get hurt", body.text);
    }

    [Fact]
    public void RadioButtonRecordsTheChosenIndex()
    {
        Play.Empty();
        RadioButton radio = Add<RadioButton>("Radio");
        // The chosen index is both returned and stored in selectedIndex.
        Assert.Equal(2, radio.ActiveRadioButton(2));
        Assert.Equal(2, radio.selectedIndex);
    }
}
