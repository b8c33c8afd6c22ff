/*
 * Gives the scene's God component, looked up once and cached, and through it one GameEngine whose
 * Clienter indexes fight sprites by id; each sprite carries its player's uid and a hero flag.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameCore
{
	/// <summary>
	/// The fight's root in the scene; its engine's Clienter holds the fight's sprites by id.
	/// </summary>
	public class God : MonoBehaviour
	{
		static God _single = null;
		GameEngine engine = new GameEngine();

		public static God GetSingle()
		{
			if (_single == null)
			{
				// Gives null when no God is in the scene; a null result is not kept, so the next
				// call searches again.
				_single = FindObjectOfType<God>();
			}
			return _single;
		}

		public GameEngine GetEngine()
		{
			return engine;
		}
	}

	public class GameEngine
	{
		public Clienter Clienter = new Clienter();
	}

	public class Clienter
	{
		Dictionary<int, ClientSprite> sprites = new Dictionary<int, ClientSprite>();

		public void AddSprite(ClientSprite sprite)
		{
			// A sprite whose id is already held replaces the earlier one.
			sprites[sprite.id] = sprite;
		}

		public void RemoveSprite(int id)
		{
			sprites.Remove(id);
		}

		public ClientSprite GetSprite(int id)
		{
			return sprites.ContainsKey(id) ? sprites[id] : null;
		}
	}

	public class ClientSprite
	{
		public int id;
		SpriteRawInfo rawInfo = new SpriteRawInfo();
		bool hero;

		public ClientSprite(int id, string uid, bool hero)
		{
			this.id = id;
			rawInfo.uid = uid;
			this.hero = hero;
		}

		public SpriteRawInfo GetRawInfo()
		{
			return rawInfo;
		}

		public bool IsHero()
		{
			return hero;
		}
	}

	public class SpriteRawInfo
	{
		public string uid;
	}
}
