using UnityEngine;
using Xunit;
using static MenuTests;

public class ShopTests
{
	// Boots to the main menu on a fresh save folder (MenuTests' helpers) and opens the garage on
	// the shop tab with p_coins.
	static SaveHandler.SaveData bootToShop(int p_coins)
	{
		boot();
		SaveHandler.instance.saveData.inventoryCoins = p_coins;
		openGarage(0);
		return SaveHandler.instance.saveData;
	}

	[Fact]
	public void buyingTheLastPieceFinishesTheCostumeAndItsRowWearsIt()
	{
		SaveHandler.SaveData save = bootToShop(2000);
		// Fragments 0 to 3 are unlocked, so exactly one of the five pieces is left to buy.
		for (int i = 0; i < 4; i++) save.unlockCostumeFragment(SnoopyCostumeType.PIRATE_CAPTAIN_SNOOPY, (CostumeFragment)i);
		tap("CostumeTabButton");
		Assert.Equal("Pieces of the Pirate Captain costume: 4 of 5", text("shop_costume_pirate/RowDescription"));

		tap("shop_costume_pirate/BuyButton");
		Assert.Equal("Buy a piece of the Pirate Captain costume for 1500 coins?", text("ShopDialogText"));
		tap("ShopDialogYes");
		// 2000 - 1500 leaves 500.
		Assert.Equal(500, save.inventoryCoins);
		Assert.Equal("Congratulations! You unlocked the Pirate Captain costume!", PopupManager.getInstance().getPopup<OkPopup>().setPopupMessage);
		tap("OkButton");

		// A second tap on the finished costume's row puts it on, so its price label turns into
		// "Take off".
		tap("shop_costume_pirate/BuyButton");
		Assert.Equal("Take off", text("shop_costume_pirate/RowPrice"));
		// The assertions below read the save after reloading it, not the in-memory copy.
		SaveHandler.instance.load();
		Assert.Equal(SnoopyCostumeType.PIRATE_CAPTAIN_SNOOPY, SaveHandler.instance.saveData.currentCostume);
		Assert.True(SaveHandler.instance.saveData.isCostumeFragmentsComplete(SnoopyCostumeType.PIRATE_CAPTAIN_SNOOPY));
		Assert.Equal(500, SaveHandler.instance.saveData.inventoryCoins);
	}

	[Fact]
	public void tooFewCoinsIsRefusedAndNothingChanges()
	{
		SaveHandler.SaveData save = bootToShop(200);
		tap("shop_double_coin/BuyButton");
		Assert.Equal("You need 300 coins for this.", text("ShopDialogText"));
		// With too few coins the dialog offers only Ok, no Yes.
		Assert.True(GameObject.Find("ShopDialogYes") == null);
		tap("ShopDialogOk");
		Assert.True(GameObject.Find("ShopDialog") == null);
		Assert.Equal(200, save.inventoryCoins);
		Assert.Equal(0, save.inventoryDoubleCoinEffect);
	}
}
