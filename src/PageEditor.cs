/*
 * Runs a step-by-step editing wizard for one or more items, each identified by a short code. One
 * of the BeginLoad methods sets the mode and builds an ordered list of slots. The slots depend on
 * the first item's category, operation type, service code and quantities, and on ConfigStore
 * option levels. The method then shows the first slot's fragment. Each fragment reports back
 * through a callback that stores the entered values in this editor's fields, moves one slot back
 * or forward, and shows the new current slot. The summary step receives every collected value, and
 * leaving it forward raises Changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using DalveRa;
using DalveRa.Structs;

using PointF = System.Drawing.PointF;
using Bitmap = Android.Graphics.Bitmap;

/// <summary>
/// Keeps the wizard's state between fragment callbacks: the codes and slots from the last
/// BeginLoad, the current slot, and every value entered so far. Values survive moving back and
/// forth, so each fragment is reopened with what was entered before.
/// </summary>
class PageEditor
{

	#region Enums
	/// <summary>
	/// Which BeginLoad ran decides the mode; it is stored in mode and passed on only to
	/// SummaryPage.
	/// </summary>
	public enum SelectionMode
	{
		Normal,
		Extended,
		Alternate
	}
	/// <summary>
	/// Every kind except Header has a case in ShowCurrentSlot that opens its fragment. The shown
	/// builders never add Header, and ShowCurrentSlot shows nothing for it.
	/// </summary>
	private enum SectionKind
	{
		Header,
		Label,
		Title,
		Description,
		Notes,
		Dimensions,
		Images,
		Material,
		Packaging,
		Weight,
		Summary,
		Accessories
	}
	#endregion

	#region Structs

	/// <summary>
	/// One wizard step. Steps are found by Kind alone in ShowCurrentSlot, MoveNext and
	/// MovePrevious, so each kind appears at most once per list. Required is passed only to the
	/// signature and image fragments.
	/// </summary>
	private struct Slot
	{
		public PageEditor.SectionKind Kind;
		public bool Required;
	}

	#endregion

	#region Components
	/// <summary>
	/// Raised only when the summary step is left forward; it may be null, and then nothing happens.
	/// </summary>
	public PageEditor.ChangedHandler Changed;
	private PageEditor.SelectionMode mode;
	/// <summary>
	/// A struct copy of one entry of slots, matched back to its position by Kind.
	/// </summary>
	private PageEditor.Slot current;
	#endregion

	#region Properties
	/// <summary>
	/// Holds the caller's list itself, not a copy. codes[0] is read as the representative item
	/// throughout, so an empty list throws on the first codes[0] access.
	/// </summary>
	private List<short> codes = new List<short>();
	/// <summary>
	/// Rebuilt from scratch by each BeginLoad; the order of entries is the order of the steps.
	/// </summary>
	private List<PageEditor.Slot> slots = new List<PageEditor.Slot>();
	/// <summary>
	/// Set by the builders from the first code and read later by the Description and Summary
	/// fragments.
	/// </summary>
	private string category = "";
	/// <summary>
	/// Operation type of the first item; passed to the Label picker and compared against resolved
	/// strings in the builders.
	/// </summary>
	private string itemType = "";
	private string weightCode = "";
	private string signatureName = "";
	/// <summary>
	/// Starts as an empty array so the signature fragment always receives a non-null array before
	/// anything is entered.
	/// </summary>
	private PointF[] signaturePoints = new PointF[0];
	/// <summary>
	/// The three amounts entered in the split-payment step; they go back to that fragment and on to
	/// the summary.
	/// </summary>
	private decimal firstAmount;
	private decimal secondAmount;
	private decimal thirdAmount;
	/// <summary>
	/// Returned by the signature step but passed only to SummaryPage, not back to the signature
	/// fragment.
	/// </summary>
	private Bitmap signatureImage;
	/// <summary>
	/// These two lists stay the same instances; the image callbacks replace their contents instead
	/// of assigning new lists.
	/// </summary>
	private List<Immagine> materialImages = new List<Immagine>();
	private List<Immagine> packagingImages = new List<Immagine>();
	private string descriptionValue = "";
	private string titleValue = "";
	private string labelValue = "";
	/// <summary>
	/// Passed to SummaryPage; it changes only when OnSupportsSelected assigns the caller's list.
	/// </summary>
	private List<ImballaggioSupporto> supports = new List<ImballaggioSupporto>();
	/// <summary>
	/// Starts true and is sent to CodeEntryFragment, which returns its updated value through
	/// OnCodesEntered.
	/// </summary>
	private bool useRowValues = true;
	/// <summary>
	/// The first to fourth groups below are the four rows of the Accessories step. They line up
	/// with item.Code1 to Code4 and Quantity1 to Quantity4 in the CodeEntryFragment and SummaryPage
	/// calls.
	/// </summary>
	private string firstCode = "";
	private string firstMarker = "";
	private string firstNotes = "";
	private string secondCode = "";
	private string secondMarker = "";
	private string secondNotes = "";
	private string thirdCode = "";
	private string thirdMarker = "";
	private string thirdNotes = "";
	private string fourthCode = "";
	private string fourthMarker = "";
	/// <summary>
	/// Number entered on the Notes step through CopiesPage.
	/// </summary>
	private int copies = 0;
	private short firstCountA = 0;
	private short firstCountB = 0;
	private short secondCountA = 0;
	private short secondCountB = 0;
	private short thirdCountA = 0;
	private short thirdCountB = 0;
	private short fourthCountA = 0;
	private short fourthCountB = 0;
	private string fourthNotes = "";
	#endregion

	#region Events	
	public delegate void ChangedHandler();
	#endregion

	#region Methods
	/// <summary>
	/// The order matters: slots are cleared before the build so steps from an earlier run are
	/// dropped, and current is taken from slots[0] only after the build. Fields entered in an
	/// earlier run are not reset here, so they are handed to the fragments again.
	/// </summary>
	public void BeginLoad(List<short> codes)
	{
		this.mode = PageEditor.SelectionMode.Normal;
		this.codes = codes;
		this.slots.Clear();
		this.BuildNormalSlots();
		this.current = this.slots[0];
		this.ShowCurrentSlot();
	}
	/// <summary>
	/// Same sequence as BeginLoad, using the Alternate slot list.
	/// </summary>
	public void BeginLoadAlternate(List<short> codes)
	{
		this.mode = PageEditor.SelectionMode.Alternate;
		this.codes = codes;
		this.slots.Clear();
		this.BuildAlternateSlots();
		this.current = this.slots[0];
		this.ShowCurrentSlot();
	}
	/// <summary>
	/// Same sequence as BeginLoad, using the Extended slot list.
	/// </summary>
	public void BeginLoadExtended(List<short> codes)
	{
		this.mode = PageEditor.SelectionMode.Extended;
		this.codes = codes;
		this.slots.Clear();
		this.BuildExtendedSlots();
		this.current = this.slots[0];
		this.ShowCurrentSlot();
	}
	/// <summary>
	/// Each AddSlot call appends, so the order of these checks is the step order. For example, with
	/// one code whose type matches, whose service code is not one of the three excluded values,
	/// with nonzero CashOnDelivery, a positive quantity and every option at Secondary, the steps
	/// are Dimensions, Material, Packaging, Accessories, Images, Weight, Summary. Description comes
	/// first when the category matches.
	/// </summary>
	private void BuildNormalSlots()
	{
		AppFlow.ItemInfo item = AppFlow.GetItem(this.codes[0]);
		this.category = Dialogs.GetStopKind(this.codes[0]);
		this.itemType = AppFlow.GetItem(this.codes[0]).OperationType;
		// Both branches add the same slot, so Description is added once when the category equals
		// either string.
		if (this.category == StringResolver.Get(53766))
		{
			this.AddSlot(PageEditor.SectionKind.Description, true);
		}
		else if (this.category == StringResolver.Get(53816))
		{
			this.AddSlot(PageEditor.SectionKind.Description, true);
		}
		// Dimensions needs a single code, the matching type and nonzero CashOnDelivery. Secondary
		// makes the step required, Primary makes it optional, and any other level leaves it out.
		if (this.codes.Count == 1)
		{
			if (this.itemType == StringResolver.Get(53818))
			{
				if (item.CashOnDelivery != 0)
				{
					if (ConfigStore.FindPaymentMode() == ConfigStore.OptionLevel.Secondary)
					{
						this.AddSlot(PageEditor.SectionKind.Dimensions, true);
					}
					if (ConfigStore.FindPaymentMode() == ConfigStore.OptionLevel.Primary)
					{
						this.AddSlot(PageEditor.SectionKind.Dimensions, false);
					}
				}
			}
		}
		// Notes is an optional step, offered only for a single code.
		if (this.codes.Count == 1)
		{
			if (this.itemType == StringResolver.Get(53766))
			{
				this.AddSlot(PageEditor.SectionKind.Notes, false);
			}
		}
		// Material and Packaging follow the same pattern: a single code, the matching type, a
		// service code outside the three excluded values, and Secondary for required or Primary
		// for optional.
		if (this.codes.Count == 1)
		{
			if (this.itemType == StringResolver.Get(53818))
			{
				if (item.ServiceCode != StringResolver.Get(53820) && item.ServiceCode != StringResolver.Get(53823) && item.ServiceCode != StringResolver.Get(53810))
				{
					if (ConfigStore.FindMaterialMode() == ConfigStore.OptionLevel.Secondary)
					{
						this.AddSlot(PageEditor.SectionKind.Material, true);
					}
					if (ConfigStore.FindMaterialMode() == ConfigStore.OptionLevel.Primary)
					{
						this.AddSlot(PageEditor.SectionKind.Material, false);
					}
				}
			}
		}
		if (this.codes.Count == 1)
		{
			if (this.itemType == StringResolver.Get(53818))
			{
				if (item.ServiceCode != StringResolver.Get(53820) && item.ServiceCode != StringResolver.Get(53823) && item.ServiceCode != StringResolver.Get(53810))
				{
					if (ConfigStore.FindPackagingMode() == ConfigStore.OptionLevel.Secondary)
					{
						this.AddSlot(PageEditor.SectionKind.Packaging, true);
					}
					if (ConfigStore.FindPackagingMode() == ConfigStore.OptionLevel.Primary)
					{
						this.AddSlot(PageEditor.SectionKind.Packaging, false);
					}
				}
			}
		}
		// Unlike the steps above, Accessories is not limited to one code. It is added when any of
		// the four quantities on the first item is positive, for example Quantity1 = 0, Quantity2 = 2 gives the
		// step.
		if (this.itemType == StringResolver.Get(53818))
		{
			if (item.ServiceCode != StringResolver.Get(53820) && item.ServiceCode != StringResolver.Get(53823) && item.ServiceCode != StringResolver.Get(53810))
			{
				if (item.Quantity1 > 0 || item.Quantity2 > 0 || item.Quantity3 > 0 || item.Quantity4 > 0)
				{
					this.AddSlot(PageEditor.SectionKind.Accessories, true);
				}
			}
		}
		// With several codes, every item of the matching type is checked, and one match is enough
		// to drop the Images step. With one code, only item.ServiceCode is tested, whatever its type.
		bool excluded = false;
		if (this.codes.Count != 1)
		{
			foreach (short code in this.codes)
			{
				AppFlow.ItemInfo other = AppFlow.GetItem(code);
				if (other.OperationType == StringResolver.Get(53818) && (other.ServiceCode == StringResolver.Get(53820) || other.ServiceCode == StringResolver.Get(53823) || other.ServiceCode == StringResolver.Get(53810)))
				{
					excluded = true;
				}
			}
		}
		else
		{
			if (item.ServiceCode == StringResolver.Get(53820) || item.ServiceCode == StringResolver.Get(53823) || item.ServiceCode == StringResolver.Get(53810))
			{
				excluded = true;
			}
		}
		// Images still needs the first item's type to match, even though the exclusion loop
		// checked the type of every code.
		if (this.itemType == StringResolver.Get(53818))
		{
			if (excluded == false)
			{
				if (ConfigStore.FindModeB() == ConfigStore.OptionLevel.Secondary)
				{
					this.AddSlot(PageEditor.SectionKind.Images, true);
				}
				if (ConfigStore.FindModeB() == ConfigStore.OptionLevel.Primary)
				{
					this.AddSlot(PageEditor.SectionKind.Images, false);
				}
			}
		}
		// Weight and Summary are always appended last, so slots is never empty, slots[0] always
		// exists, and Summary is always the final step.
		this.AddSlot(PageEditor.SectionKind.Weight, false);
		this.AddSlot(PageEditor.SectionKind.Summary, true);
	}
	/// <summary>
	/// Same shape as BuildNormalSlots, except that Title is always the first step and the
	/// comparisons use their own resolved strings. The Accessories test lists the quantities in a
	/// different order, which gives the same result.
	/// </summary>
	private void BuildAlternateSlots()
	{
		AppFlow.ItemInfo item = AppFlow.GetItem(this.codes[0]);
		this.category = Dialogs.GetStopKind(this.codes[0]);
		this.itemType = AppFlow.GetItem(this.codes[0]).OperationType;
		this.AddSlot(PageEditor.SectionKind.Title, true);
		if (this.category == StringResolver.Get(54666))
		{
			this.AddSlot(PageEditor.SectionKind.Description, true);
		}
		else if (this.category == StringResolver.Get(54668))
		{
			this.AddSlot(PageEditor.SectionKind.Description, true);
		}
		if (this.codes.Count == 1)
		{
			if (this.itemType == StringResolver.Get(54670))
			{
				if (item.CashOnDelivery != 0)
				{
					if (ConfigStore.FindPaymentMode() == ConfigStore.OptionLevel.Secondary)
					{
						this.AddSlot(PageEditor.SectionKind.Dimensions, true);
					}
					if (ConfigStore.FindPaymentMode() == ConfigStore.OptionLevel.Primary)
					{
						this.AddSlot(PageEditor.SectionKind.Dimensions, false);
					}
				}
			}
		}
		if (this.codes.Count == 1)
		{
			if (this.itemType == StringResolver.Get(54666))
			{
				this.AddSlot(PageEditor.SectionKind.Notes, false);
			}
		}
		if (this.codes.Count == 1)
		{
			if (this.itemType == StringResolver.Get(54670))
			{
				if (item.ServiceCode != StringResolver.Get(54656) && item.ServiceCode != StringResolver.Get(54659) && item.ServiceCode != StringResolver.Get(54662))
				{
					if (ConfigStore.FindMaterialMode() == ConfigStore.OptionLevel.Secondary)
					{
						this.AddSlot(PageEditor.SectionKind.Material, true);
					}
					if (ConfigStore.FindMaterialMode() == ConfigStore.OptionLevel.Primary)
					{
						this.AddSlot(PageEditor.SectionKind.Material, false);
					}
				}
			}
		}
		if (this.codes.Count == 1)
		{
			if (this.itemType == StringResolver.Get(54670))
			{
				if (item.ServiceCode != StringResolver.Get(54656) && item.ServiceCode != StringResolver.Get(54659) && item.ServiceCode != StringResolver.Get(54662))
				{
					if (ConfigStore.FindPackagingMode() == ConfigStore.OptionLevel.Secondary)
					{
						this.AddSlot(PageEditor.SectionKind.Packaging, true);
					}
					if (ConfigStore.FindPackagingMode() == ConfigStore.OptionLevel.Primary)
					{
						this.AddSlot(PageEditor.SectionKind.Packaging, false);
					}
				}
			}
		}
		// As in the normal build, Accessories ignores how many codes there are.
		if (this.itemType == StringResolver.Get(54670))
		{
			if (item.ServiceCode != StringResolver.Get(54656) && item.ServiceCode != StringResolver.Get(54659) && item.ServiceCode != StringResolver.Get(54662))
			{
				if (item.Quantity1 > 0 || item.Quantity3 > 0 || item.Quantity2 > 0 || item.Quantity4 > 0)
				{
					this.AddSlot(PageEditor.SectionKind.Accessories, true);
				}
			}
		}
		bool excluded = false;
		// Exclusion works as in the normal build: with several codes, one matching item with an
		// excluded service code is enough to drop Images.
		if (this.codes.Count != 1)
		{
			foreach (short code in this.codes)
			{
				AppFlow.ItemInfo other = AppFlow.GetItem(code);
				if (other.OperationType == StringResolver.Get(54670))
				{
					if (other.ServiceCode == StringResolver.Get(54656) || other.ServiceCode == StringResolver.Get(54659) || other.ServiceCode == StringResolver.Get(54662))
					{
						excluded = true;
					}
				}
			}
		}
		else
		{
			if (item.ServiceCode == StringResolver.Get(54656) || item.ServiceCode == StringResolver.Get(54659) || item.ServiceCode == StringResolver.Get(54662))
			{
				excluded = true;
			}
		}
		if (this.itemType == StringResolver.Get(54670))
		{
			if (excluded == false)
			{
				if (ConfigStore.FindModeB() == ConfigStore.OptionLevel.Secondary)
				{
					this.AddSlot(PageEditor.SectionKind.Images, true);
				}
				if (ConfigStore.FindModeB() == ConfigStore.OptionLevel.Primary)
				{
					this.AddSlot(PageEditor.SectionKind.Images, false);
				}
			}
		}
		this.AddSlot(PageEditor.SectionKind.Weight, false);
		this.AddSlot(PageEditor.SectionKind.Summary, true);
	}
	/// <summary>
	/// Label is always the first step. This build has no Dimensions, Notes, Accessories or Images
	/// steps.
	/// </summary>
	private void BuildExtendedSlots()
	{
		AppFlow.ItemInfo item = AppFlow.GetItem(this.codes[0]);
		this.category = Dialogs.GetStopKind(this.codes[0]);
		this.itemType = AppFlow.GetItem(this.codes[0]).OperationType;
		this.AddSlot(PageEditor.SectionKind.Label, true);
		if (this.category == StringResolver.Get(56190))
		{
			this.AddSlot(PageEditor.SectionKind.Description, true);
		}
		else if (this.category == StringResolver.Get(56160))
		{
			this.AddSlot(PageEditor.SectionKind.Description, true);
		}
		if (this.codes.Count == 1)
		{
			if (this.itemType == StringResolver.Get(55946))
			{
				if (item.ServiceCode != StringResolver.Get(55386) && item.ServiceCode != StringResolver.Get(57243) && item.ServiceCode != StringResolver.Get(57246))
				{
					if (ConfigStore.FindMaterialMode() == ConfigStore.OptionLevel.Secondary)
					{
						this.AddSlot(PageEditor.SectionKind.Material, true);
					}
					if (ConfigStore.FindMaterialMode() == ConfigStore.OptionLevel.Primary)
					{
						this.AddSlot(PageEditor.SectionKind.Material, false);
					}
				}
			}
		}
		if (this.codes.Count == 1)
		{
			if (this.itemType == StringResolver.Get(55946))
			{
				if (item.ServiceCode != StringResolver.Get(55386) && item.ServiceCode != StringResolver.Get(57243) && item.ServiceCode != StringResolver.Get(57246))
				{
					// Unlike Material, Packaging here is never required: it is added as optional
					// for any level other than None.
					if (ConfigStore.FindPackagingMode() != ConfigStore.OptionLevel.None)
					{
						this.AddSlot(PageEditor.SectionKind.Packaging, false);
					}
				}
			}
		}
		this.AddSlot(PageEditor.SectionKind.Weight, false);
		this.AddSlot(PageEditor.SectionKind.Summary, true);
	}
	/// <summary>
	/// Appends without checking for duplicates. The builders add each kind at most once, which
	/// keeps lookup by Kind unambiguous.
	/// </summary>
	private void AddSlot(PageEditor.SectionKind kind, bool required)
	{
		PageEditor.Slot slot = default;
		slot.Required = required;
		slot.Kind = kind;
		this.slots.Add(slot);
	}


	/// <summary>
	/// Opens the fragment for the current slot. position is 1-based for display: the third of five
	/// slots shows 3 of 5. It stays 0 only if current's kind is not in the list. Steps after the
	/// seventh show as the seventh, the last of the step dots.
	/// </summary>
	private void ShowCurrentSlot()
	{
		int position = 0;
		// The first item supplies the payment values, service code, row codes and quantities for
		// every fragment, even when several codes are loaded.
		AppFlow.ItemInfo item = AppFlow.GetItem(this.codes[0]);
		for (int index = 0; index < this.slots.Count; index++)
		{
			if (this.slots[index].Kind == this.current.Kind)
			{
				position = index + 1;
				break;
			}
		}
		position = Math.Min(position, 7);
		string caption = "";
		// With one code the caption describes that item; with several it uses the first item's
		// operation type and the code count, for example 3 units.
		if (this.codes.Count == 1)
		{
			caption = Dialogs.FormatUnitTitle(AppFlow.GetItem(this.codes[0]));
		}
		else
		{
			caption = Dialogs.FormatUnitsTitle(AppFlow.GetItem(this.codes[0]).OperationType, this.codes.Count);
		}
		// Each case builds its fragment with the clamped position, slots.Count as the total, and
		// the values stored so far, and wires the matching callback. The default case, reached by
		// Header, shows nothing.
		switch (this.current.Kind)
		{
			case PageEditor.SectionKind.Dimensions:
				// Shows the first item's payment fields next to the three amounts already entered.
				FragmentNavigator.ShowFragment(new SplitPaymentFragment(caption, position, this.slots.Count, item.Currency, item.CashOnDelivery, item.Contribution, item.CashPayment, item.OtherPayment, item.DiscountPayment, this.firstAmount, this.secondAmount, this.thirdAmount) { Callback = new SplitPaymentFragment.ResultCallback(this.OnAmountsEntered) });
				return;
			case PageEditor.SectionKind.Notes:
				FragmentNavigator.ShowFragment(new CopiesPage(caption, position, this.slots.Count, this.copies) { ResultCallback = new CopiesPage.CopiesEnteredHandler(this.OnCopiesEntered) });
				return;
			case PageEditor.SectionKind.Images:
				FragmentNavigator.ShowFragment(new SignatureCaptureFragment(caption, position, this.slots.Count, this.current.Required, this.signatureName, this.signaturePoints) { SubmitCallback = new SignatureCaptureFragment.SignatureSubmitHandler(this.OnSignatureEntered) });
				return;
			case PageEditor.SectionKind.Material:
				// Material and Packaging share ImageCaptureFragment; they differ only in the
				// second title, the list passed in and the callback that receives the result.
				FragmentNavigator.ShowFragment(new ImageCaptureFragment(LocalizedText.GetTranslation(StringResolver.Get(57155)), LocalizedText.GetTranslation(StringResolver.Get(57215)), caption, position, this.slots.Count, this.current.Required, this.materialImages) { ResultCallback = new ImageCaptureFragment.ImagesSelectedHandler(this.OnMaterialImagesEntered) });
				return;
			case PageEditor.SectionKind.Packaging:
				FragmentNavigator.ShowFragment(new ImageCaptureFragment(LocalizedText.GetTranslation(StringResolver.Get(57155)), LocalizedText.GetTranslation(StringResolver.Get(58135)), caption, position, this.slots.Count, this.current.Required, this.packagingImages) { ResultCallback = new ImageCaptureFragment.ImagesSelectedHandler(this.OnPackagingImagesEntered) });
				return;
			case PageEditor.SectionKind.Label:
				FragmentNavigator.ShowFragment(new CodePickerFragment(caption, position, this.slots.Count, this.itemType, this.labelValue) { SelectionCallback = new CodePickerFragment.CodeSelectedHandler(this.OnLabelSelected) });
				return;
			case PageEditor.SectionKind.Title:
				FragmentNavigator.ShowFragment(new SingleListPickerFragment(caption, position, this.slots.Count, this.titleValue) { SelectionCallback = new SingleListPickerFragment.SingleSelectedHandler(this.OnTitleSelected) });
				return;
			case PageEditor.SectionKind.Description:
				FragmentNavigator.ShowFragment(new DescriptionPickerFragment(caption, position, this.slots.Count, this.category, this.descriptionValue) { SelectionCallback = new DescriptionPickerFragment.DescriptionSelectedHandler(this.OnDescriptionSelected) });
				return;
			case PageEditor.SectionKind.Weight:
				// Weight uses CodePage to enter a single string, stored in weightCode.
				FragmentNavigator.ShowFragment(new CodePage(caption, position, this.slots.Count, this.weightCode) { ResultCallback = new CodePage.CodeEnteredHandler(this.OnWeightEntered) });
				return;
			case PageEditor.SectionKind.Summary:
				// The summary receives every collected field together with the first item's Code1
				// to Code4, so it can show the entered codes against the item's own.
				FragmentNavigator.ShowFragment(new SummaryPage(caption, position, this.slots.Count, this.codes, this.mode, this.category, this.weightCode, this.firstAmount, this.secondAmount, this.thirdAmount, this.signatureName, this.signaturePoints, this.signatureImage, this.copies, this.packagingImages, this.materialImages, this.descriptionValue, this.titleValue, this.labelValue, this.supports, item.Code1, item.Code2, item.Code3, item.Code4, this.firstCode, this.secondCode, this.thirdCode, this.fourthCode, this.firstCountA, this.secondCountA, this.thirdCountA, this.fourthCountA, this.firstCountB, this.secondCountB, this.thirdCountB, this.fourthCountB, this.firstNotes, this.secondNotes, this.thirdNotes, this.fourthNotes) { ResultCallback = new SummaryPage.SummaryClosedHandler(this.OnSummaryClosed) });
				return;
			case PageEditor.SectionKind.Accessories:
				// Each row passes the item's code, an empty string and its quantity, followed by
				// the stored notes and the entered code, marker and two counts, so reopening the
				// step shows the earlier entries.
				FragmentNavigator.ShowFragment(new CodeEntryFragment(LocalizedText.GetTranslation(StringResolver.Get(58161)), caption, position, this.slots.Count, this.useRowValues, item.ServiceCode, item.Code1, "", item.Quantity1, item.Code2, "", item.Quantity2, item.Code3, "", item.Quantity3, item.Code4, "", item.Quantity4, this.firstNotes, this.secondNotes, this.thirdNotes, this.fourthNotes, this.firstCode, this.firstMarker, this.firstCountA, this.firstCountB, this.secondCode, this.secondMarker, this.secondCountA, this.secondCountB, this.thirdCode, this.thirdMarker, this.thirdCountA, this.thirdCountB, this.fourthCode, this.fourthMarker, this.fourthCountA, this.fourthCountB) { Submit = new CodeEntryFragment.SubmitCallback(this.OnCodesEntered) });
				return;
			default:
				return;
		}
	}
	/// <summary>
	/// Every step callback follows this pattern: store what the fragment returned, even when going
	/// back, then move one slot and show it. Storing before moving means a value entered and then
	/// abandoned with back is kept.
	/// </summary>
	private void OnCodesEntered(bool back, bool useRowValues, string firstNotes, string secondNotes, string thirdNotes, string fourthNotes, string firstCode, string firstMarker, short firstCountA, short firstCountB, string secondCode, string secondMarker, short secondCountA, short secondCountB, string thirdCode, string thirdMarker, short thirdCountA, short thirdCountB, string fourthCode, string fourthMarker, short fourthCountA, short fourthCountB)
	{
		this.useRowValues = useRowValues;
		this.firstCode = firstCode;
		this.firstMarker = firstMarker;
		this.firstCountA = firstCountA;
		this.firstCountB = firstCountB;
		this.firstNotes = firstNotes;
		this.secondCode = secondCode;
		this.secondMarker = secondMarker;
		this.secondCountA = secondCountA;
		this.secondCountB = secondCountB;
		this.secondNotes = secondNotes;
		this.thirdCode = thirdCode;
		this.thirdMarker = thirdMarker;
		this.thirdCountA = thirdCountA;
		this.thirdCountB = thirdCountB;
		this.thirdNotes = thirdNotes;
		this.fourthCode = fourthCode;
		this.fourthMarker = fourthMarker;
		this.fourthCountA = fourthCountA;
		this.fourthCountB = fourthCountB;
		this.fourthNotes = fourthNotes;
		// Back goes to the previous slot, and on the first slot it stays there. Forward goes to
		// the next slot, and on the last slot it stays there.
		if (back)
		{
			this.MovePrevious();
		}
		else
		{
			this.MoveNext();
		}
		this.ShowCurrentSlot();
	}
	/// <summary>
	/// Keeps the three split-payment amounts for the summary and for reopening that step.
	/// </summary>
	private void OnAmountsEntered(bool back, decimal first, decimal second, decimal third)
	{
		this.firstAmount = first;
		this.secondAmount = second;
		this.thirdAmount = third;
		if (back)
		{
			this.MovePrevious();
		}
		else
		{
			this.MoveNext();
		}
		this.ShowCurrentSlot();
	}
	private void OnCopiesEntered(bool back, int copies)
	{
		this.copies = copies;
		if (back)
		{
			this.MovePrevious();
		}
		else
		{
			this.MoveNext();
		}
		this.ShowCurrentSlot();
	}
	/// <summary>
	/// Stores the name and points, which go back to the signature fragment, and the image, which
	/// only the summary uses.
	/// </summary>
	private void OnSignatureEntered(bool back, string name, PointF[] points, Bitmap image)
	{
		this.signatureName = name;
		this.signaturePoints = points;
		this.signatureImage = image;
		if (back)
		{
			this.MovePrevious();
		}
		else
		{
			this.MoveNext();
		}
		this.ShowCurrentSlot();
	}
	/// <summary>
	/// Clears the stored selection, then copies in the returned images in their order; an empty
	/// list leaves no material images.
	/// </summary>
	private void OnMaterialImagesEntered(bool back, List<Immagine> images)
	{
		this.materialImages.Clear();
		foreach (Immagine image in images)
		{
			this.materialImages.Add(image);
		}
		if (back)
		{
			this.MovePrevious();
		}
		else
		{
			this.MoveNext();
		}
		this.ShowCurrentSlot();
	}
	/// <summary>
	/// Same replacement of contents as for material images, applied to the packaging list.
	/// </summary>
	private void OnPackagingImagesEntered(bool back, List<Immagine> images)
	{
		this.packagingImages.Clear();
		foreach (Immagine image in images)
		{
			this.packagingImages.Add(image);
		}
		if (back)
		{
			this.MovePrevious();
		}
		else
		{
			this.MoveNext();
		}
		this.ShowCurrentSlot();
	}
	/// <summary>
	/// Keeps a reference to the caller's list, unlike the image callbacks, which copy entries into
	/// their own lists.
	/// </summary>
	private void OnSupportsSelected(bool back, List<ImballaggioSupporto> supports)
	{
		this.supports = supports;
		if (back)
		{
			this.MovePrevious();
		}
		else
		{
			this.MoveNext();
		}
		this.ShowCurrentSlot();
	}
	/// <summary>
	/// Stores the code picked on the Label step, which is shown again when the step reopens and is
	/// passed to the summary.
	/// </summary>
	private void OnLabelSelected(bool back, string value)
	{
		this.labelValue = value;
		if (back)
		{
			this.MovePrevious();
		}
		else
		{
			this.MoveNext();
		}
		this.ShowCurrentSlot();
	}
	private void OnTitleSelected(bool back, string value)
	{
		this.titleValue = value;
		if (back)
		{
			this.MovePrevious();
		}
		else
		{
			this.MoveNext();
		}
		this.ShowCurrentSlot();
	}
	private void OnDescriptionSelected(bool back, string value)
	{
		this.descriptionValue = value;
		if (back)
		{
			this.MovePrevious();
		}
		else
		{
			this.MoveNext();
		}
		this.ShowCurrentSlot();
	}
	private void OnWeightEntered(bool back, string value)
	{
		this.weightCode = value;
		if (back)
		{
			this.MovePrevious();
		}
		else
		{
			this.MoveNext();
		}
		this.ShowCurrentSlot();
	}
	/// <summary>
	/// Back returns to the step before Summary and shows it. Forward neither moves nor shows
	/// anything; it only raises Changed, so the caller takes over from there.
	/// </summary>
	private void OnSummaryClosed(bool back)
	{
		if (back)
		{
			this.MovePrevious();
			this.ShowCurrentSlot();
		}
		else
		{
			if (this.Changed != null)
			{
				this.Changed();
			}
		}
	}

	/// <summary>
	/// Finds the first slot whose Kind equals the current kind and moves one step on. On the last
	/// slot, or when the kind is not found, current stays the same. Example: with Label,
	/// Description, Weight, Summary and current Description, the new current is Weight.
	/// </summary>
	private void MoveNext()
	{
		for (int index = 0; index < this.slots.Count; index++)
		{
			if (this.slots[index].Kind == this.current.Kind)
			{
				if (index != this.slots.Count - 1)
				{
					this.current = this.slots[index + 1];
				}
				return;
			}
		}
	}
	/// <summary>
	/// Mirrors MoveNext: on the first slot current stays the same, so going back from step 1 shows
	/// step 1 again.
	/// </summary>
	private void MovePrevious()
	{
		for (int index = 0; index < this.slots.Count; index++)
		{
			if (this.slots[index].Kind == this.current.Kind)
			{
				if (index != 0)
				{
					this.current = this.slots[index - 1];
				}
				return;
			}
		}
	}

	#endregion
}
