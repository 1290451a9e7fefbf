// The level scenes ("level_*") and the prefabs that runs instantiate, as the project's scene and prefab
// files hold them. One blank placeholder level serves every level name: a 16 x 20 tile room entered
// from below through column 8 and left through the gap above column 8. Missing art is blank.
//
// Rows count up from the bottom (row 0) and columns from the left (column 0). An object sits at its
// tile's lower-left corner (the player stands half a tile up and right of prop_playerInitPos); a
// pickup sits at its tile's centre.
//
//  row 19  # # # # # # # # P # # # # # # #    P  exit gap: Prop_levelpass
//  row 18  # . . . c . s . E # . . . . . #    E  prop_playerEndPos_child, # at (9,18) stops a slide right
//  row 17  # s . . . . . . . . . . . . . #
//  row 16  # b . . . . . . . . . . . . . #    b  score booster  (player_props)
//  row 14  # D . . . . . . . . . . . . . #    D  Prop_door
//  row 13  # . . c . . . . . . . . . . . #       (off every path: only the magnet reaches it)
//  row 12  # m . . . . . . . . . . . . . #    m  magnet         (player_props)
//  row 11  # f . . . . . . . . . . . . . #    f  Prop_freeze    (player_props)
//  row 10  # . . . . . . # # . . . . . . #
//  row  9  # . c . s . s . . . . . . X . #    X  hazard (Prop_Explosion, layer_damage)
//  row  7  # . . . . . . s s . . . . . . #
//  row  5  # . . . . . . s s . . . . . C #    C  prop_playerInitPos_child_0
//  row  2  # B B B B B B B B B B B B B B #    B  Prop_levelbegin (one trigger across the row)
//  row  1  # . . . . . . I . . . . . . . #    I  prop_playerInitPos
//  row  0  # # # # # # # # . # # # # # # #    entry gap below column 8
//          s Prop_ScorePoint, c Prop_coin; rows not drawn are empty; the eight autowall strips start
//          just outside the room's corners.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using TORVARIO;
using Tiled2Unity;
using UnityEngine;

namespace Example
{
	public static class Levels
	{
		public const int Columns = 16, Rows = 20;

		/// <summary>User layers of the project settings: coins and score points, and the player's magnet
		/// field, which touches nothing else.</summary>
		public const int PickupLayer = 16, MagnetLayer = 17;

		static int Tile { get { return Options.TileSize; } }

		/// <summary>The coin that replaces score points when a level begins (GameCtl.gameobject_coin).</summary>
		public static GameObject Coin { get; private set; }

		/// <summary>The level-pass particles (GameCtl.Particle_levepass, Particle_levepass_child).</summary>
		public static GameObject ParticleLevelpass { get; private set; }
		public static GameObject ParticleLevelpassChild { get; private set; }

		/// <summary>The player prefabs, by their resource path (also registered for Resources.Load).</summary>
		public static Dictionary<string, GameObject> Players { get; private set; }

		/// <summary>A short-lived effect: the door's dashed effect, the wall hit, the shield end.</summary>
		public static GameObject Effect(string name, float seconds = 0.5f)
		{
			return EngineHost.BuildAsset(() =>
			{
				GameObject go = Build.Obj(name);
				Build.Obj<ParticleSystem>("particle", go.transform);
				go.AddComponent<DestroyTime>().destroyTime = seconds;
				return go;
			});
		}

		public static void Register()
		{
			for (int i = 0; i < 32; i++)
				if (i != PickupLayer) Physics2D.IgnoreLayerCollision(MagnetLayer, i);

			Coin = EngineHost.BuildAsset(() => Pickup("Prop_coin", null, Vector3.zero));
			ParticleLevelpass = Particles("Particle_levepass");
			ParticleLevelpassChild = Particles("Particle_levepass_child");

			GameObject die = PlayerDie(), wallHit = Effect("collisionWall"), shieldEnd = Effect("player_shieldEndEffect");
			Players = new Dictionary<string, GameObject>();
			JObject items = (JObject)JObject.Parse(Resources.Load<TextAsset>("database/base").text)["item"];
			foreach (var pair in items)
			{
				JToken type = pair.Value["iditemtype"], res = pair.Value["resPath"];
				if (type == null || (int)type != 2 || res == null) continue;
				GameObject player = Player(pair.Key, (string)res, die, wallHit, shieldEnd);
				Players[(string)res] = player;
				EngineHost.RegisterResource((string)res, player);
			}

			GameObject dashed = Effect("dashedCollisionEffect");
			EngineHost.RegisterScene("level_*", name => BuildLevel(name, dashed));
		}

		// ---- the level ----

		/// <summary>A tile's lower-left corner in the level's own space (where a tile object sits).</summary>
		public static Vector3 Cell(int column, int row) { return new Vector3(column * Tile, (row - Rows) * Tile); }
		/// <summary>A tile's centre in the level's own space (where the player stands on it).</summary>
		public static Vector3 Centre(int column, int row) { return Cell(column, row) + new Vector3(Tile / 2, Tile / 2); }

		static GameObject BuildLevel(string name, GameObject dashed)
		{
			GameObject root = Build.Obj(name);
			TiledMap map = root.AddComponent<TiledMap>();
			map.MapWidthInPixels = Columns * Tile;
			map.MapHeightInPixels = Rows * Tile;
			Transform r = root.transform;

			Marker("prop_playerInitPos", "prop_playerInitPos", r, 7, 1);
			Marker("prop_playerInitPos_child", "prop_playerInitPos_child_0", r, 14, 5);
			Marker("prop_playerEndPos_child", "prop_playerEndPos_child", r, 8, 18);

			Transform walls = Build.Obj("walls", r).transform;
			Wall(walls, 0, 0, 1, Rows);
			Wall(walls, 15, 0, 1, Rows);
			Wall(walls, 1, 0, 7, 1);
			Wall(walls, 9, 0, 6, 1);
			Wall(walls, 1, 19, 7, 1);
			Wall(walls, 9, 19, 6, 1);
			Wall(walls, 7, 10, 2, 1);
			Wall(walls, 9, 18, 1, 1);

			Strip(r, "autowall_BL", 0, -1);
			Strip(r, "autowall_BR", 15, -1);
			Strip(r, "autowall_TL", 0, Rows);
			Strip(r, "autowall_TR", 15, Rows);
			Strip(r, "autowall_LT", -1, Rows - 1);
			Strip(r, "autowall_LB", -1, 0);
			Strip(r, "autowall_RT", Columns, Rows - 1);
			Strip(r, "autowall_RB", Columns, 0);

			Trigger<Prop_levelbegin>("Prop_levelbegin", r, 1, 2, Columns - 2);
			Trigger<Prop_levelpass>("Prop_levelpass", r, 8, 19, 1);
			Prop_door door = Block<Prop_door>("Prop_door", r, 1, 14, LayerMask.NameToLayer("layer_door"));
			door.dashedCollisionEffect = dashed;
			Hazard(r, 13, 9);

			Transform points = Build.Obj("points", r).transform;
			foreach (var p in new[] { new[] { 7, 5 }, new[] { 8, 5 }, new[] { 7, 7 }, new[] { 8, 7 }, new[] { 6, 9 }, new[] { 4, 9 }, new[] { 1, 17 }, new[] { 6, 18 } })
				Pickup("Prop_ScorePoint", points, Centre(p[0], p[1]));
			Pickup("Prop_coin", points, Centre(2, 9));
			Pickup("Prop_coin", points, Centre(4, 18));
			Pickup("Prop_coin", points, Centre(3, 13));

			// The power-ups, shown or hidden together by GameCtl's roll; on the default layer, out of the magnet's reach.
			GameObject props = Build.Obj("player_props", r);
			props.tag = "player_props";
			Place(Build.Obj<Prop_freeze>("prop_freeze", props.transform).gameObject, Centre(1, 11));
			Pickup("prop_Magnet", props.transform, Centre(1, 12)).layer = 0;
			Pickup("prop_scorebooster", props.transform, Centre(1, 16)).layer = 0;
			return root;
		}

		static void Marker(string tag, string name, Transform parent, int column, int row)
		{
			GameObject go = Build.Obj(name, parent);
			go.tag = tag;
			go.transform.localPosition = Cell(column, row);
		}

		/// <summary>A box collider over its object (placed at a corner) or centred on it.</summary>
		static BoxCollider2D Box(GameObject go, float width, float height, bool fromCorner, bool trigger)
		{
			BoxCollider2D box = go.AddComponent<BoxCollider2D>();
			box.size = new Vector2(width, height);
			if (fromCorner) box.offset = new Vector2(width / 2, height / 2);
			box.isTrigger = trigger;
			return box;
		}

		/// <summary>A pickup-sized trigger centred on its object.</summary>
		static void Place(GameObject go, Vector3 local)
		{
			go.transform.localPosition = local;
			Box(go, Tile / 2, Tile / 2, false, true);
		}

		static void Wall(Transform parent, int column, int row, int columns, int rows)
		{
			GameObject go = Build.Obj("wall", parent);
			go.layer = LayerMask.NameToLayer("layer_wall");
			go.transform.localPosition = Cell(column, row);
			Box(go, columns * Tile, rows * Tile, true, false);
			go.AddComponent<Layer_wall>();
		}

		/// <summary>An autowall strip holding its first tile; the tile's child(0).child(0) is the coloured sprite.</summary>
		static void Strip(Transform parent, string name, int column, int row)
		{
			GameObject strip = Build.Obj(name, parent);
			GameObject tile = Build.Obj("tile", strip.transform);
			tile.transform.localPosition = Cell(column, row);
			GameObject sprite = Build.Obj("sprite", Build.Obj("wall", tile.transform).transform);
			sprite.AddComponent<SpriteRenderer>();
			sprite.AddComponent<Prop_autowall>();
		}

		/// <summary>A trigger a row of tiles wide that the player's body sets off as it passes.</summary>
		static T Trigger<T>(string name, Transform parent, int column, int row, int columns) where T : Component
		{
			GameObject go = Build.Obj(name, parent);
			go.transform.localPosition = Cell(column, row);
			Box(go, columns * Tile, Tile, true, true);
			return go.AddComponent<T>();
		}

		/// <summary>A one-tile prop on a layer that stops a slide (the player's look-ahead sets it off).</summary>
		static T Block<T>(string name, Transform parent, int column, int row, int layer) where T : Component
		{
			T c = Trigger<T>(name, parent, column, row, 1);
			c.gameObject.layer = layer;
			c.gameObject.AddComponent<SpriteRenderer>();
			return c;
		}

		/// <summary>The placeholder's one hazard: an explosion tile on layer_damage that kills on touch.</summary>
		static void Hazard(Transform parent, int column, int row)
		{
			Prop_Explosion p = Block<Prop_Explosion>("Prop_Explosion", parent, column, row, LayerMask.NameToLayer("layer_damage"));
			Animator a = p.gameObject.AddComponent<Animator>();
			a.AddState("prop_explosion", 2f, true).Event(0.5f, "onExplosion").Event(0.9f, "onExplosionComplete");
			a.AddState("freez", 1f, true);
		}

		/// <summary>A pickup named for its kind (Prop_pickup reads the name), tagged so where GameCtl looks for it.</summary>
		static GameObject Pickup(string kind, Transform parent, Vector3 local)
		{
			GameObject go = Build.Obj(kind, parent);
			if (kind == "Prop_coin" || kind == "Prop_ScorePoint") go.tag = kind;
			go.layer = PickupLayer;
			go.AddComponent<SpriteRenderer>();
			Place(go, local);
			go.AddComponent<Prop_pickup>();
			return go;
		}

		// ---- prefabs ----

		static GameObject Particles(string name)
		{
			return EngineHost.BuildAsset(() =>
			{
				GameObject go = Build.Obj(name);
				Build.Obj<ParticleSystem>("particle", go.transform);
				return go;
			});
		}

		/// <summary>The death effect: its clip's end event hands over to the revive panel.</summary>
		static GameObject PlayerDie()
		{
			return EngineHost.BuildAsset(() =>
			{
				GameObject go = Build.Obj("player_die");
				go.AddComponent<Animator>().AddState("player_die", 1f).Event(1f, "onEffectEnd");
				go.AddComponent<MonoBehaviourEnable_AutoPlayAnimator>().anmiator_state = "player_die";
				go.AddComponent<Player_die>();
				go.AddComponent<DestroyTime>().destroyTime = 1.5f;
				return go;
			});
		}

		static GameObject Player(string iditem, string name, GameObject die, GameObject wallHit, GameObject shieldEnd)
		{
			return EngineHost.BuildAsset(() =>
			{
				GameObject go = Build.Obj(name);
				go.layer = LayerMask.NameToLayer("player");
				go.AddComponent<SpriteRenderer>();
				Animator a = go.AddComponent<Animator>();
				a.AddState("Idle", 1f, true);
				a.AddState("Move", 0.5f, true);
				a.AddState("moveend", 0.25f);
				a.AddState("fly", 0.5f, true);
				a.AddState("autoMove_v", 0.5f, true);
				go.AddComponent<Rigidbody2D>();
				Box(go, Tile - 16, Tile - 16, false, false);

				PlayerCtl p = go.AddComponent<PlayerCtl>();
				p.iditem = iditem;
				p.shieldOb = Build.Obj("shield", go.transform);
				p.shieldOb.AddComponent<SpriteRenderer>();
				GameObject magnet = Build.Obj("magnet", go.transform);
				magnet.layer = MagnetLayer;
				p.magnetCollider = Box(magnet, 5 * Tile, 5 * Tile, false, true);
				p.magnetCollider.enabled = false;
				p.RotateCenter = Build.Obj("RotateCenter", go.transform).transform;
				// In its unturned pose the player faces down (Direction_move.Org): "top" is the side that meets the wall.
				p.top = Build.Obj("top", go.transform).transform;
				p.top.localPosition = new Vector3(0, -Tile / 2);
				p.bottom = Build.Obj("bottom", go.transform).transform;
				p.bottom.localPosition = new Vector3(0, Tile / 2);
				p.collisionWall = wallHit;
				p.player_die = die;
				p.player_shieldEndEffect = shieldEnd;
				return go;
			});
		}
	}
}
