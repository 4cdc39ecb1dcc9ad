// Stand-in for the Soomla.Store billing service (not the real store): it takes the goods, reports that
// it is ready, and answers every purchase unpaid: the good is never given.
using System;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
	public class VirtualGood
	{
		public readonly string Name, ItemId;

		public VirtualGood(string name, string itemId)
		{
			Name = name;
			ItemId = itemId;
		}
	}

	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string itemId) : base(name, itemId) { }
	}

	public interface IStoreAssets
	{
		VirtualGood[] GetGoods();
	}

	public static class StoreEvents
	{
		public static event Action OnSoomlaStoreInitialized;

		internal static void Initialized()
		{
			if (OnSoomlaStoreInitialized != null)
				OnSoomlaStoreInitialized();
		}
	}

	public static class SoomlaStore
	{
		internal static IStoreAssets assets;

		public static void Initialize(IStoreAssets storeAssets)
		{
			assets = storeAssets;
			StoreEvents.Initialized();
		}
	}

	public static class StoreInventory
	{
		public static void BuyItem(string itemId)
		{
			VirtualGood good = SoomlaStore.assets == null ? null : SoomlaStore.assets.GetGoods().FirstOrDefault(g => g.ItemId == itemId);
			if (good == null)
				throw new ArgumentException("No such good in the store assets: " + itemId);
			Debug.Log("Store stand-in: " + good.Name + " (" + itemId + ") was not paid for and is not given.");
		}
	}
}
