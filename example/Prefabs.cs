/*
 * Builds in code, once, the template objects that the board and editor scenes copy: a "board"
 * object holding BoardManager, MapGenerator and a step counter. The generator's prefab fields are
 * filled with cells, bridges, the player, pickups and nine enemy kinds. The private helpers stack
 * on each other: Make names, tags and parents an object, Thing adds a collider, Character adds
 * sounds, a death material and a body renderer, and Enemy adds the AI modes and alert parts. Build
 * publishes the finished object in board as its last step, so board stays null until Build has
 * run.
 */
using System.Linq;
using DollWar_EastFront;
using UnityEngine;

namespace DollWar.Example
{
    /// <summary>The prefabs, made before the first scene: assets, with blank placeholder art.</summary>
    public static class Prefabs
    {
        /// <summary>
        /// The board template, set as the last step of Build; scenes clone it, so Build has to run
        /// before board_scene or editor_scene loads.
        /// </summary>
        public static GameObject board;

        /// <summary>
        /// Creates a root object unless a parent is given; the tag defaults to "Untagged", which
        /// Unity always defines.
        /// </summary>
        public static GameObject Make(string name, string tag = "Untagged", GameObject parent = null)
        {
            GameObject go = new GameObject(name) { tag = tag };
            if (parent != null)
            {
                go.transform.parent = parent.transform;
            }
            return go;
        }

        /// <summary>
        /// One sprite per name, in the given order, so Sprites("0", ..., "9")[7] is the sprite
        /// named "7".
        /// </summary>
        public static Sprite[] Sprites(params string[] names)
        {
            return names.Select(n => new Sprite(n)).ToArray();
        }

        public static void Build()
        {
            GameObject boardGo = Make("board");
            // BoardManager looks up MapGenerator on its own object and a Counter among its
            // children; both exist on clones because Counter(boardGo) runs before board is
            // published.
            boardGo.AddComponent<BoardManager>();
            MapGenerator map = boardGo.AddComponent<MapGenerator>();
            // Three sound clips, kept on the generator in this order.
            map.clips = new[] { new AudioClip("drop"), new AudioClip("drop_enemy"), new AudioClip("ready") };
            map.cellPrefab = Cell();
            // Each bridge is the same thin box turned by a yaw: 0 and 90 give the two straight
            // directions at length 1, while 315 and 45 give the two diagonals at length 1.4, about
            // √2 times as long because a diagonal spans one step on both axes.
            map.verticalPrefab = Bridge("vertical", 0, 1);
            map.horizontalPrefab = Bridge("horizontal", 90, 1);
            map.leftPrefab = Bridge("left", 315, 1.4f);
            map.rightPrefab = Bridge("right", 45, 1.4f);
            map.playerPrefab = Player();
            // Star, hidden, mishka and teleport share Thing's collider and differ in tag and, for
            // three of them, in the component added afterwards.
            map.starPrefab = Thing("star", "Star");
            map.starPrefab.AddComponent<Star>();
            map.hiddenPrefab = Thing("hidden", "Hidden");
            // Character<Box> gives the box its own "box_walk", "box_attack" and "box_death" clips,
            // though only its GameObject is stored.
            map.boxPrefab = Character<Box>("box", "Box").gameObject;
            map.suitPrefab = Suit();
            map.mishkaPrefab = Thing("mishka", "Mishka");
            Mishka mishka = map.mishkaPrefab.AddComponent<Mishka>();
            // The hearts template stays a separate root object, while muzzleHeart is a child point
            // that moves with the mishka.
            mishka.heartsPrefab = Make("hearts");
            mishka.muzzleHeart = Make("muzzleHeart", parent: map.mishkaPrefab).transform;
            map.teleportPrefab = Thing("teleport", "Teleport");
            map.teleportPrefab.AddComponent<Teleport>();
            // The moose is a plain BaseAI, not a subclass; Enemy's last argument sets GodMode,
            // which is true only for the cannon, the tank and the moto.
            map.moosePrefab = Enemy<BaseAI>("moose", BaseAI.MoveMode.Lazy, BaseAI.ActionMode.Simple, false).gameObject;
            Pigfire pigfire = Enemy<Pigfire>("pigfire", BaseAI.MoveMode.Watchman, BaseAI.ActionMode.Simple, false);
            pigfire.muzzleFire = Make("muzzleFire", parent: pigfire.gameObject).transform;
            pigfire.firePrefab = Make("fire");
            map.pigFirePrefab = pigfire.gameObject;
            Wolf wolf = Enemy<Wolf>("wolf", BaseAI.MoveMode.Patrol, BaseAI.ActionMode.Shooter, false);
            wolf.canByPass = true;
            // Flash makes the hidden holder with two renderers and fills the wolf's sprite and
            // renderer arrays through out parameters in the same call.
            wolf.flashHolder = Flash(wolf.gameObject, out wolf.flashSprites, out wolf.spriteRenderers);
            // The chained assignment sets flashTime and delayShoot both to 0.1.
            wolf.flashTime = wolf.delayShoot = 0.1f;
            map.wolfPrefab = wolf.gameObject;
            Cannon cannon = Enemy<Cannon>("cannon", BaseAI.MoveMode.Lazy, BaseAI.ActionMode.Shooter, true);
            cannon.muzzleSmoke = Make("muzzleSmoke", parent: cannon.gameObject).transform;
            cannon.smokePrefab = Make("smoke");
            map.cannonPrefab = cannon.gameObject;
            Fox fox = Enemy<Fox>("fox", BaseAI.MoveMode.Watchman, BaseAI.ActionMode.Shooter, false);
            fox.rifleRender = Make("rifle", parent: fox.gameObject).AddComponent<SkinnedMeshRenderer>();
            map.foxPrefab = fox.gameObject;
            Tank tank = Enemy<Tank>("tank", BaseAI.MoveMode.Patrol, BaseAI.ActionMode.Shooter, true);
            tank.shootSmokePrefab = Make("shootSmoke");
            tank.gazSmokePrefab = Make("gazSmoke");
            tank.muzzleShootSmoke = Make("muzzleShootSmoke", parent: tank.gameObject).transform;
            tank.muzzleGazSmoke = Make("muzzleGazSmoke", parent: tank.gameObject).transform;
            map.tankPrefab = tank.gameObject;
            Moto moto = Enemy<Moto>("moto", BaseAI.MoveMode.Lazy, BaseAI.ActionMode.Chaser, true);
            moto.flashHolder = Flash(moto.gameObject, out moto.flashSprites, out moto.spriteRenderers);
            moto.flashTime = moto.delayShoot = 0.1f;
            moto.motoLight = Make("motoLight", parent: moto.gameObject);
            // The moto's light starts switched off.
            moto.motoLight.SetActive(false);
            map.motoPrefab = moto.gameObject;
            map.rabbitPrefab = Enemy<RabbitSS>("rabbit", BaseAI.MoveMode.Lazy, BaseAI.ActionMode.Simple, false).gameObject;
            map.dinoPrefab = Enemy<Dino>("dino", BaseAI.MoveMode.Patrol, BaseAI.ActionMode.Simple, false).gameObject;
            // The counter goes on last, as a child of the board, before the finished board is
            // published.
            Counter(boardGo);
            board = boardGo;
        }

        static GameObject Thing(string name, string tag)
        {
            GameObject go = Make(name, tag);
            // Every Thing gets a collider 0.6 wide and deep and 2 tall, narrower than a cell's
            // 1.2.
            Box(go, 0.6f, 2, 0.6f);
            return go;
        }

        static void Box(GameObject go, float x, float y, float z)
        {
            go.AddComponent<BoxCollider>().size = new Vector3(x, y, z);
        }

        static GameObject Cell()
        {
            GameObject go = Make("cell", "Cell");
            Cell cell = go.AddComponent<Cell>();
            cell.Rend = go.AddComponent<MeshRenderer>();
            // Index 0 is the plain look and index 1 the marked one; the cell starts plain.
            cell.materials = new[] { new Material("cell"), new Material("cell_marked") };
            cell.Rend.sharedMaterial = cell.materials[0];
            cell.cursorTarget = new Texture2D("cursor_target");
            cell.cursorDefault = new Texture2D("cursor_default");
            // The cell's collider is 1.2 × 1 × 1.2.
            Box(go, 1.2f, 1, 1.2f);
            return go;
        }

        // a thin box along its x axis, turned to join the two cells and touch no other bridge
        static GameObject Bridge(string name, float yaw, float length)
        {
            GameObject go = Make(name, "Bridge");
            Bridge bridge = go.AddComponent<Bridge>();
            bridge.Rend = go.AddComponent<MeshRenderer>();
            bridge.materials = new[] { new Material("bridge"), new Material("bridge_marked") };
            bridge.Rend.sharedMaterial = bridge.materials[0];
            // The size is in the object's own axes, so the rotation applied next keeps the full
            // length along the turned direction.
            Box(go, length, 0.2f, 0.2f);
            go.transform.rotation = Quaternion.Euler(0, yaw, 0);
            return go;
        }

        static T Character<T>(string name, string tag) where T : Character
        {
            // The tag comes from the caller: "Box", "Player" or "Enemy" in this class.
            T character = Thing(name, tag).AddComponent<T>();
            // Clip names derive from the character's name, e.g. "wolf_walk", "wolf_attack" and
            // "wolf_death" for the wolf.
            character.walkSound = new AudioClip(name + "_walk");
            character.attackSound = new AudioClip(name + "_attack");
            character.deathSound = new AudioClip(name + "_death");
            character.deathMaterial = new Material("death");
            character.delayTargetDeath = 0.5f;
            // Each character gets a "body" child with a SkinnedMeshRenderer whose material is
            // named after it; Player finds that renderer again with GetComponentInChildren.
            Make("body", parent: character.gameObject).AddComponent<SkinnedMeshRenderer>().sharedMaterial = new Material(name);
            return character;
        }

        static GameObject Player()
        {
            Player player = Character<Player>("player", "Player");
            player.pushStep = new AudioClip("push");
            player.clothSound = new AudioClip("cloth");
            player.succesSound = new AudioClip("succes");
            player.rend = player.GetComponentInChildren<SkinnedMeshRenderer>();
            player.clothes = new[] { new Material("player"), new Material("player_suit") };
            // clothes[0] is put on at once, so the body starts in the first of the two materials.
            player.rend.sharedMaterial = player.clothes[0];
            // The little mishka template is a root object with a MeshRenderer, not a child of the
            // player.
            player.mishkaPrefab = Make("littleMishka");
            player.mishkaPrefab.AddComponent<MeshRenderer>();
            player.muzzleMishka = Make("muzzleMishka", parent: player.gameObject).transform;
            return player.gameObject;
        }

        static GameObject Suit()
        {
            GameObject go = Thing("suit", "Suit");
            Suit suit = go.AddComponent<Suit>();
            suit.clothes = new[] { new Material("suit"), new Material("suit_worn") };
            // Unlike the characters' bodies, the suit's body uses a plain MeshRenderer and starts
            // in clothes[0].
            Make("body", parent: go).AddComponent<MeshRenderer>().sharedMaterial = suit.clothes[0];
            return go;
        }

        static T Enemy<T>(string name, BaseAI.MoveMode move, BaseAI.ActionMode action, bool godMode) where T : BaseAI
        {
            // Every enemy gets the tag "Enemy", a moveTime of 1.2, and turn and alert clips named
            // after it, e.g. "tank_turn".
            T enemy = Character<T>(name, "Enemy");
            enemy.moveMode = move;
            enemy.actionMode = action;
            enemy.GodMode = godMode;
            enemy.moveTime = 1.2f;
            enemy.turnSound = new AudioClip(name + "_turn");
            enemy.alertSound = new AudioClip(name + "_alert");
            // Each enemy gets a fresh alert template as a root object, while muzzleAlert is a
            // child point that moves with the enemy.
            enemy.alertPrefab = Make("alert");
            enemy.muzzleAlert = Make("muzzleAlert", parent: enemy.gameObject).transform;
            return enemy;
        }

        static GameObject Flash(GameObject owner, out Sprite[] sprites, out SpriteRenderer[] renderers)
        {
            GameObject holder = Make("flash", parent: owner);
            // Two frames: both the renderers and the sprites have length 2.
            renderers = new[] { Make("flash_0", parent: holder).AddComponent<SpriteRenderer>(), Make("flash_1", parent: holder).AddComponent<SpriteRenderer>() };
            sprites = Sprites("flash_a", "flash_b");
            // The holder is switched off at build time, so the flash stays hidden until it is
            // shown.
            holder.SetActive(false);
            return holder;
        }

        // the steps left: two digits, each a container of two sprites that rolls up
        static void Counter(GameObject boardGo)
        {
            GameObject go = Make("counter", parent: boardGo);
            go.transform.position = new Vector3(-3, 0, 0);
            Counter counter = go.AddComponent<Counter>();
            // Black digit sprites are named "0" to "9" and red ones "r0" to "r9"; Game.View reads
            // a red pair back as a negative count by spotting the "r".
            counter.BlackSprites = Sprites(Enumerable.Range(0, 10).Select(i => i.ToString()).ToArray());
            counter.RedSprites = Sprites(Enumerable.Range(0, 10).Select(i => "r" + i).ToArray());
            // A deltaY of 1 matches the spacing Digit uses, with its two sprites at y 0 and −1.
            counter.deltaY = 1;
            // The right digit's container sits at z 1 and the left digit's at z 0, one unit apart.
            counter.RightContainer = Digit(go, "rightContainer", 1, out counter.rightSR);
            counter.LeftContainer = Digit(go, "leftContainer", 0, out counter.leftSR);
        }

        static GameObject Digit(GameObject counter, string name, float z, out SpriteRenderer[] renderers)
        {
            GameObject container = Make(name, parent: counter);
            // Positions are set in world space after parenting; the board is still at the origin
            // while this runs, so the container lands at x −3 like the counter.
            container.transform.position = new Vector3(-3, 0, z);
            renderers = new SpriteRenderer[2];
            for (int i = 0; i < 2; i++)
            {
                GameObject digit = Make(name + "_" + i, parent: container);
                // Sprite i sits at y −i: index 0 at the top and index 1 one unit below.
                digit.transform.position = new Vector3(-3, -i, z);
                renderers[i] = digit.AddComponent<SpriteRenderer>();
            }
            return container;
        }
    }
}
