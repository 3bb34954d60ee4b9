// The prefabs of units, projectiles and effects, with the animation clips whose events drive the
// game's scripts, as the engine's prefab assets would give them.
using System.Collections.Generic;
using UnityEngine;
using static Build;

/// <summary>
/// Builds every prefab once, in the constructor, and keeps each defender's Defender and each
/// attacker's Attacker by display name; the shared effects stay in fields, and each other prefab is
/// handed to the component that uses it.
/// </summary>
class Units
{
    /// <summary>
    /// Keyed by the name passed to Defender, so a second defender with the same name would replace
    /// the first entry.
    /// </summary>
    public readonly Dictionary<string, Defender> defenders = new Dictionary<string, Defender>();
    /// <summary>
    /// Filled only by Attacker(), so the knight's shield and the wizard's shields carry an Attacker
    /// component but never appear here.
    /// </summary>
    public readonly Dictionary<string, Attacker> attackers = new Dictionary<string, Attacker>();
    /// <summary>
    /// Every Health call reads these, so one hit, death dust and crit prefab serves all units, and
    /// every defender gets the same dread prefab.
    /// </summary>
    public readonly GameObject dread, hit, dust, crit;

    public Units()
    {
        // These four must be made before any Defender, Attacker or Health call below reads them;
        // made later, those calls would pass null fields.
        dread = Effect("dread particles");
        hit = Effect("hit effect");
        dust = Effect("death dust");
        crit = Effect("crit effect");

        // Defender(name, cost, health): the Altar costs 50 dread and has 100 health, and with no
        // Shooter it gets no attack clip.
        var altar = Defender("Altar", 50, 100);
        altar.Add<Altar>("timeBetweenDread", 1.982f, "dreadAmount", 25);

        var enhanced = Defender("Enhanced altar", 125, 150);
        enhanced.Add<Altar>("enhanced", true, "timeBetweenDread", 1.982f, "dreadAmount", 25);
        // The enhanced altar keeps its Altar component and also shoots, firing a 30-damage altar
        // bolt from its attack clip.
        Shooter(enhanced, Projectile("altar bolt", 30));

        var skelly = Defender("Skelly", 75, 100);
        // CountBone is added at the same 0.5 s as Fire, so both run in the frame the attack clip
        // passes 0.5; this high bone is a separate prefab from the one given to Skelly as
        // highBone.
        Shooter(skelly, Projectile("high bone", 34), "CountBone");
        skelly.Add<Skelly>("lowBone", Projectile("low bone", 22), "highBone", Projectile("high bone", 34));

        var wizard = Defender("Dark wizard", 100, 100);
        Shooter(wizard, Projectile("fireball", 50));
        // The Shooter fires a 50-damage fireball, while DarkWizard holds its own fireball prefab
        // and a 22-damage iceball made with ice set.
        wizard.Add<DarkWizard>("fireball", Projectile("fireball", 50), "iceball", Projectile("iceball", 22, ice: true));

        // The charmer replaces the default defender hit and death sounds with its own.
        var charmer = Defender("Charmer", 100, 100, "goblinhit", "goblindie");
        // One backline spider prefab serves as both the Shooter's projectile and the Charmer's
        // backlineSpider; the frontline spider goes only to the Charmer and moves at 1.5 instead
        // of the default 2.5.
        var backline = BacklineSpider();
        Shooter(charmer, backline, "PlayShootSound");
        charmer.Add<Charmer>("spawnSound", "goblinspawn", "shootSound", "goblinshoot", "frontlineSpider", Projectile("frontline spider", 40, 1.5f), "backlineSpider", backline);

        var maiden = Defender("Iron maiden", 150, 300);
        maiden.Add<IronMaiden>("devourPFX", Effect("devour effect"), "spawnSFX", "ironspawn", "chonkSFX", "chonk");
        // maw open has no parameter, so it is the loop that plays while no bound bool is true,
        // calling ReleaseAttacker as each loop begins; chew loops while "ate" is true and plays
        // its sound at 0.5 of each second.
        maiden.Bind(Clip("maw open", 1f, 0, "ReleaseAttacker", null)).Bind(Clip("chew", 1f, 0.5f, "PlayChonkSound", null), "ate");

        // Fifty dread buys 400 health, the most of any defender, and the wall keeps the default
        // death sound.
        var wall = Defender("Meat wall", 50, 400, "slime01");
        wall.Add<Meatwall>("spawnSound", "meatspawn");

        // Attacker(name, walkSpeed, health, dieSFX): knights walk at 0.4 and have 150 health.
        var knight = Attacker("Knight", 0.4f, 150, "humandie");
        knight.Add<Knight>("spawnSound", "knightspawn", "walkSound", "knightwalk");
        // Bound with no parameter, walk is the default loop: 2 s long, with one walking sound at 1
        // s per loop.
        knight.Bind(Clip("walk", 2f, 1f, "PlayWalkingSound", null));
        Strikes(knight, 25);

        var shielded = Attacker("Shield knight", 0.4f, 150, "humandie");
        // A child without its own Rigidbody2D, so by Rigidbody2D's rule the shield's collider also
        // reports to the knight's object.
        var shield = Obj("Shield", shielded, -0.35f, 0);
        shield.tag = "shield";
        shield.Box(0.3f, 0.5f);
        Flasher(shield);
        // The shield stands still at walkSpeed 0 and gets its own 100 health and shield sounds,
        // apart from the knight's 150.
        shield.Add<Attacker>("walkSpeed", 0f);
        Health(shield, 100, "shieldhit", "shieldbreak");
        shielded.Add<Knight>("shield", shield, "spawnSound", "knightspawn", "walkSound", "knightwalk");
        Strikes(shielded, 25);

        var dwarf = Attacker("Dwarf", 0.6f, 100, "humandie");
        dwarf.Add<Dwarf>("spawnSound", "dwarfspawn");
        Strikes(dwarf, 20);

        // A walkSpeed of 0: archers never walk.
        var archer = Attacker("Archer", 0f, 110);
        var arrow = Prefab("Arrow");
        // The arrow's box starts disabled, and targets starts as four zero vectors.
        arrow.Box(0.3f, 0.3f).enabled = false;
        arrow.Anim();
        arrow.Add<ArcedProjectile>("targets", new Vector2[4], "damage", 20, "shatterParticle", Effect("arrow shatter"));
        archer.Add<Archer>("FireProjectile", arrow, "ProjectileSpawnPosition", Obj("bow", archer, -0.2f, 0.2f).transform,
            "attackSFX", "bowdraw", "arrowSFX", "arrow", "landingSFX", "landing", "fabricSFX", "fabric", "landingParticle", Effect("landing dust"));
        // land is the entry clip (trigger, no parameter), so it plays once first, 0.3 s with the
        // landing sound at 0.1; then the 3 s shoot loop plays the fabric sound at 0.5 and calls
        // LauchArrow at 2.
        archer.Bind(Clip("land", 0.3f, 0.1f, "PlayLandingSound", null), trigger: true)
            .Bind(Clip("shoot", 3f, 0.5f, "PlayFabricSound", null, 2f, "LauchArrow", null));

        var robber = Attacker("Graverobber", 0.7f, 100);
        robber.Add<Graverobber>("jumpSFX", "jump");
        // Played once on the "jump" trigger: the box is disabled and the sound played at 0, and
        // the box is enabled again at 0.8, the clip's last instant, so it is off for the whole
        // jump.
        robber.Bind(Clip("jump", 0.8f, 0, "disableBoxCollider", null, 0, "PlayJumpSound", null, 0.8f, "enableBoxCollider", null), "jump", true);
        Strikes(robber, 20);

        var bigBoi = Attacker("Big boi", 0.25f, 400);
        // Two probes, 0.6 above and 0.6 below the Big boi's centre.
        bigBoi.Add<BigBoi>("groundPoundPFX", Effect("ground pound"), "ColliderUp", Probe(bigBoi, 0.6f), "ColliderDown", Probe(bigBoi, -0.6f));
        Strikes(bigBoi, 40);

        var boss = Attacker("Beanclamp", 0.3f, 300);
        boss.Add<BeanclampUnit>("commandParticle", Effect("command bubble"), "hahaParticle", Effect("haha"), "hurtParticle", Effect("hurt"),
            "mouthHole", Obj("mouth", boss, -0.2f, 0.5f), "att", Art("attack!"), "frwd", Art("forward!"), "slay", Art("slay!"), "king", Art("for the king!"),
            "timeToWalk", 4f, "hitPFX", Effect("explosion"), "hitSFX", "beanhit", "smoke", Effect("smoke"));
        // command loops while the bool "command" is true, setting movement speed to 0 as it
        // begins; its other events follow at 0.5, 2 and 2.9 of its 3 s.
        boss.Bind(Clip("command", 3f, 0, "SetMovementSpeed", 0f, 0.5f, "VoiceCommand", null, 2f, "PlayLaugh", null, 2.9f, "WalkCycle", null), "command");

        var enemyWizard = Attacker("Enemy wizard", 0.3f, 150);
        // Each Shield call builds a new shield prefab with 60 health.
        enemyWizard.Add<EnemyWizard>("fireShield", Shield("Fire shield"), "iceShield", Shield("Ice shield"), "spawnSound", "wizardspawn");
        // The cast loops while isAttacking: speed 0 at the start, then events at 0.2, 1.5 and 2.5
        // of its 3 s.
        enemyWizard.Bind(Clip("cast", 3f, 0, "SetMovementSpeed", 0f, 0.2f, "StartShieldGrowth", null,
            1.5f, "SpawnShield", null, 2.5f, "SpawnAnotherShield", null), "isAttacking");
    }

    /// <summary>
    /// DestroyAfterSeconds is added with AddComponent, so none of its values are set here.
    /// </summary>
    static GameObject Effect(string name)
    {
        var effect = Prefab(name);
        effect.Sprite();
        effect.AddComponent<DestroyAfterSeconds>();
        return effect;
    }

    /// <summary>
    /// Used on the sprite child of every unit and on shields themselves, which have no sprite
    /// child.
    /// </summary>
    static void Flasher(GameObject g)
    {
        g.Sprite();
        g.Add<FlashWhite>("flashWhiteMaterial", Material("flash white"));
    }

    /// <summary>
    /// health and maxHealth take the same number, so every unit starts at full health; this reads
    /// the shared effect fields.
    /// </summary>
    void Health(GameObject g, int health, string hitSFX, string dieSFX) =>
        g.Add<HealthScript>("health", health, "maxHealth", health, "deathEffect", dust, "getHitEffect", hit, "critPFX", crit,
            "hitSFX", hitSFX, "dieSFX", dieSFX);

    /// <summary>
    /// A 0.7 by 0.6 box on the root, a flashing sprite child and a shadow child; HoleCheck is added
    /// disabled and holds both children.
    /// </summary>
    GameObject Defender(string name, int cost, int health, string hitSFX = "defhit", string dieSFX = "defdie")
    {
        var g = Prefab(name);
        g.tag = "Defender";
        g.Box(0.7f, 0.6f);
        var sprite = Obj("sprite", g);
        Flasher(sprite);
        var shadow = Obj("shadow", g);
        shadow.Sprite();
        // Add returns the new Defender component, and that component is what the dictionary keeps.
        defenders[name] = g.Add<Defender>("dreadCost", cost, "dreadParticles", dread);
        Health(g, health, hitSFX, dieSFX);
        g.Add<HoleCheck>("sprite", sprite, "shadow", shadow).enabled = false;
        g.Anim();
        return g;
    }

    /// <summary>
    /// The attack clip is 1.5 s long and loops while isAttacking, calling Fire at 0.5; an attack
    /// held on calls Fire at 0.5, 2.0, 3.5 s, and so on, from the gun child at (0.3, 0.1).
    /// </summary>
    static void Shooter(GameObject g, GameObject projectile, string alsoOnFire = null)
    {
        g.Add<Shooter>("projectile", projectile, "gun", Obj("gun", g, 0.3f, 0.1f));
        var attack = Clip("attack", 1.5f, 0.5f, "Fire", null);
        // Shares Fire's 0.5 s, so both events run in the same frame.
        if (alsoOnFire != null) attack.AddEvent(new AnimationEvent { time = 0.5f, functionName = alsoOnFire });
        g.Bind(attack, "isAttacking");
    }

    /// <summary>
    /// By default a projectile moves at 2.5, is not ice and has a 0.2 square box; box false leaves
    /// the collider to the caller.
    /// </summary>
    static GameObject Projectile(string name, int damage, float speed = 2.5f, bool ice = false, bool box = true)
    {
        var g = Prefab(name);
        g.Sprite();
        if (box) g.Box(0.2f, 0.2f);
        g.Add<Projectile>("damage", damage, "speed", speed, "ice", ice);
        return g;
    }

    static GameObject BacklineSpider()
    {
        // It hits only through its capsule, which its script turns on past x 7.4.
        var g = Projectile("backline spider", 40, 0, box: false);
        var capsule = g.AddComponent<CapsuleCollider2D>();
        capsule.size = new Vector2(0.3f, 0.3f);
        capsule.enabled = false;
        // Its Animator starts disabled.
        g.Anim().enabled = false;
        // spider shadow is a separate prefab, not a child; ogShadow is a child whose sprite starts
        // hidden.
        var shadow = Prefab("spider shadow");
        shadow.Sprite();
        var ogShadow = Obj("shadow", g);
        ogShadow.Sprite().enabled = false;
        g.Add<SpiderBacklineProjectile>("spriteTransform", Obj("sprite", g).transform, "shadow", shadow, "ogShadow", ogShadow,
            "rotations", new[] { 360f, 720f, -360f, 540f, -540f, 180f });
        return g;
    }

    /// <summary>
    /// A Rigidbody2D and a 0.5 box on the root and a flashing sprite child; every attacker uses
    /// "hit" as its hit sound, and dieSFX defaults to "die".
    /// </summary>
    GameObject Attacker(string name, float speed, int health, string dieSFX = "die")
    {
        var g = Prefab(name);
        g.tag = "Attacker";
        g.AddComponent<Rigidbody2D>();
        g.Box(0.5f, 0.5f);
        Flasher(Obj("sprite", g));
        attackers[name] = g.Add<Attacker>("walkSpeed", speed);
        Health(g, health, "hit", dieSFX);
        return g;
    }

    /// <summary>
    /// A 1 s loop while isAttacking: StrikeCurrentTarget gets damage as its parameter at 0.5, and
    /// WalkForwardAfterAttack runs at 1; a knight deals 25 once a second.
    /// </summary>
    static void Strikes(GameObject g, int damage) =>
        g.Bind(Clip("strike", 1f, 0.5f, "StrikeCurrentTarget", damage, 1f, "WalkForwardAfterAttack", null), "isAttacking");

    static GameObject Probe(GameObject bigBoi, float y)
    {
        // A y above 0 names the upper probe, and 0 or below names the lower one.
        var probe = Obj(y > 0 ? "upper probe" : "lower probe", bigBoi, 0, y);
        // With its own Rigidbody2D, by Rigidbody2D's rule the probe's collisions are not also
        // reported to the Big boi's object, as a bodiless child's would be.
        probe.AddComponent<Rigidbody2D>();
        probe.Box(0.5f, 0.3f);
        probe.AddComponent<CollisionCheck>();
        return probe;
    }

    /// <summary>
    /// Like the knight's shield in tag, box and sounds, but with 60 health, an Animator and a
    /// MagicShield holding a particles child.
    /// </summary>
    GameObject Shield(string name)
    {
        var g = Prefab(name);
        g.tag = "shield";
        g.Box(0.3f, 0.5f);
        Flasher(g);
        g.Anim();
        g.Add<Attacker>("walkSpeed", 0f);
        Health(g, 60, "shieldhit", "shieldbreak");
        g.Add<MagicShield>("particles", Obj("particles", g).transform);
        return g;
    }
}
