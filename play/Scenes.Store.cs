using ChartUtil.Demo;
using UnityEngine;

namespace Play
{
    public static partial class Scenes
    {
        const string StoreCreate = "createPanel/", StoreEdit = "editPanel/";

        /// <summary>The tea store (StoreLoader, level 3) as the code shows and locks it: storePanel, hidden until the tea house
        /// (ChallengeLoader.teaHouseOpened) is clicked, holds yesterday's sales, the shelf slots (a click selects one) and the
        /// close button, and the views the code shows one at a time, each with its fields and buttons: createPanel
        /// (createSelect: pick a batch, or back; createStartBranding: its type, quality, stars and flavours, and start branding;
        /// createSaveDetails: name, notes, price up / down, pack, back and finalize; createFinalize: the product, and add) and
        /// editPanel (editSelector: the product, with add stock, edit, pause / resume, remove and back; editWarning: remove or
        /// keep; editAdd: the product to match, or back; editCompare: product and batch and the add button, or back;
        /// editSaveChanges: name, price up / down, notes and save). An open store locks the top bar (_topBarMiddle).</summary>
        static void Store(Builder b)
        {
            b.Groups["StoreLoader"] = "storePanel";
            foreach (var (view, fields) in new[] { (StoreCreate, "createSelect createStartBranding createSaveDetails createFinalize"),
                (StoreEdit, "editSelector editWarning editAdd editSaveChanges editCompare"),
                (StoreCreate + "createStartBranding/", "_createStartBranding_leafType _createStartBranding_stars _createflavourChart createStartBrandingQuality"),
                (StoreCreate + "createSaveDetails/", "_productNameT _productNotesT _productPriceT _createPriceWarning _createFinalizeButton bottle _teaName priceMultiplierText"),
                (StoreCreate + "createFinalize/", "_finalProductName _finalLeafType _finalPrice _final_stars _finalNotes createFinalizeQuality"),
                (StoreEdit + "editSelector/", "_editPanelProductName _editPanelSelectorLeafType _editPanelSelectorQuality _editPanelSelectorPrice " +
                    "_editPanelSelectorPriceWarning _editPanelSelectorNotes _editPanelSelector_stars _editPanelSelectorStatus _editSelectChart"),
                (StoreEdit + "editSelector/pauseResumeButton/", "_editPauseResume"),
                (StoreEdit + "editAdd/", "_editPanelAddLeafType _editPanelAddtoStockQuality _editPanelAdd_stars _editPanelAddflavourChart"),
                (StoreEdit + "editCompare/", "_editPanelCompareButton _editPanelCompareProductLeafType _editPaneCompareQualityP _editPanelCompareProduct_stars " +
                    "_editPanelCompareProductChart _editPanelCompareSelectedLeafType _editPaneCompareQualityS _editPanelCompareSelected_stars " +
                    "_editPanelCompareSelectedChart _editPanelCompareWarning"),
                (StoreEdit + "editCompare/_editPanelCompareButton/", "_editPanelCompareButtonText"),
                (StoreEdit + "editSaveChanges/", "_changeName _changePrice _changeNotes _editPriceWarning priceMultiplierText1") })
                foreach (var f in fields.Split(' ')) b.Names["StoreLoader." + f] = view + f;
            foreach (var f in new[] { "_createStartBranding_stars", "_final_stars", "_editPanelSelector_stars", "_editPanelAdd_stars",
                "_editPanelCompareProduct_stars", "_editPanelCompareSelected_stars", "StoreLoader.stars" })
                b.Lengths[f] = 5;
            b.Lengths["_packImages"] = 5;
            b.Lengths["StoreLoader.store"] = 4;
            b.Children["StoreLoader.store"] = new[] { "name", "kgs", "paused/text", "bottle[5]", "stars/star1 ([5])", "outOfStock/text", "price/priceValue", ":storeButton" };
            b.Values["storeButton.ID"] = i => i + 1;
            b.Listeners["StoreLoader.store"] = "storeButton.StoreButton";
            b.Listeners["StoreLoader._createFinalizeButton"] = "GameManager:StoreLoader.CreateFinalize";
            b.Listeners["StoreLoader._editPanelCompareButton"] = "GameManager:StoreLoader.AddToStockFinalize";
            b.Listeners["StoreLoader._productNameT"] = "GameManager:StoreLoader.teaNameChanged";
            b.Listeners["ChallengeLoader.teaHouseOpened"] = "GameManager:StoreLoader.StoreOpenClicked";
            b.Links["StoreLoader._topBarMiddle"] = GM + TopBar.TrimEnd('/');
        }

        /// <summary>The store's buttons, under the views from which the code expects them pressed; the store starts closed.</summary>
        static void StoreButtons(GameObject gm)
        {
            var store = gm.GetComponent<StoreLoader>().storePanel;
            Hide(store);
            foreach (var (view, buttons) in new[] { ("", "closeButton=CloseStore"), (StoreCreate + "createSelect/", "backButton=CreateSelectBackButton"),
                (StoreCreate + "createStartBranding/", "brandButton=StartBranding"),
                (StoreCreate + "createSaveDetails/", "priceUpButton=priceUp priceDnButton=priceDn prevPackButton=prevPack nextPackButton=nextPack backButton=StartBrandingBackButton"),
                (StoreCreate + "createFinalize/", "addButton=AddProduct"),
                (StoreEdit + "editSelector/", "addStockButton=AddToSTock editButton=editBranding pauseResumeButton=PauseResume removeButton=Warning backButton=EditSelectBackButton"),
                (StoreEdit + "editWarning/", "removeButton=Remove keepButton=DontRemove"), (StoreEdit + "editAdd/", "backButton=AddtoStockBackPressed"),
                (StoreEdit + "editCompare/", "backButton=AddtoStockBackPressed"),
                (StoreEdit + "editSaveChanges/", "priceUpButton=priceUpEdit priceDnButton=priceDnEdit saveButton=saveChanges") })
                foreach (var button in buttons.Split(' '))
                    Button(store.transform, view + button.Split('=')[0], "GameManager:StoreLoader." + button.Split('=')[1]);
        }
    }
}
