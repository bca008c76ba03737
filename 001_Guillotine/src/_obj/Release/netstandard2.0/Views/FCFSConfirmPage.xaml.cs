/*
 * Loads the confirmation page's layout at runtime and supplies static accessors over an
 * FCFSConfirmViewModel. The accessors reach its PageAppearingCommand and BackCommand, and through
 * FCFSPickupConfirmVM they reach fields of RequestedPlayer (a FreeAgentForPickup) and DropPlayer
 * (a RosteredPlayerViewModel): names, headshot URLs, positions, colours, logo filenames, status
 * images and fantasy-point figures. Each tuple-returning getter walks its path one step at a time
 * and returns (value, true) only when every step is non-null; otherwise it returns the default
 * tuple. The setters walk the same path and assign only when the whole path exists. The one-line
 * functions hand back the object at each step of a path: the source, its FCFSPickupConfirmVM, or
 * the player.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Guillotine.Views
{
    public partial class FCFSConfirmPage : ContentPage
    {
        /// <summary>
        /// Fills the page from its XAML description and then looks up the root page by name, so it
        /// must run before anything reads GuillotineFCFSConfirmPage.
        /// </summary>
        private  void __InitComponentRuntime ()
		{
			// Loading has to come first, because the lookup on the next line can only find names
			// that this load has registered on the page.
			Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(global::Guillotine.Views.FCFSConfirmPage));
			// Finds the element registered under "GuillotineFCFSConfirmPage" by the load above. If
			// the name is changed in the layout but not in this string, the lookup no longer
			// matches it.
			GuillotineFCFSConfirmPage = this.FindByName<ContentPage>("GuillotineFCFSConfirmPage");
		}
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		#pragma warning disable 169 // The field 'FCFSConfirmPage.GuillotineFCFSConfirmPage' is never used
		private global::Xamarin.Forms.ContentPage GuillotineFCFSConfirmPage;
		#pragma warning restore 169
		/// <summary>
		/// Reads PageAppearingCommand from a one-step path. Because the path has a single step, ctx
		/// keeps the view-model type and needs no casts. A non-null source gives (command, true).
		/// </summary>
		static (global::MvvmHelpers.Commands.AsyncCommand @__ctx, bool @success) fnk(global::Guillotine.ViewModels.FCFSConfirmViewModel source)
		{
			var ctx = source;
			if (source != null)
			{
				return (ctx.PageAppearingCommand, true);
			}
			// Reached only when source is null, and yields (null, false). The caller can therefore
			// tell a missing source from a command that is itself null, which comes back as (null,
			// true).
			return default;
		}
		/// <summary>
		/// Returns the source itself, typed as object, with no null check.
		/// </summary>
		static object fnl(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source;
		/// <summary>
		/// Same single-step pattern as fnk, but it reads BackCommand. A null source gives (null,
		/// false).
		/// </summary>
		static (global::MvvmHelpers.Commands.AsyncCommand @__ctx, bool @success) fnm(global::Guillotine.ViewModels.FCFSConfirmViewModel source)
		{
			var ctx = source;
			if (source != null)
			{
				return (ctx.BackCommand, true);
			}
			return default;
		}
		static object fnn(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source;
		/// <summary>
		/// Reads RequestedPlayer.HeadshotImageUrl through a three-step path: source, then
		/// FCFSPickupConfirmVM, then RequestedPlayer. For example, a source whose
		/// FCFSPickupConfirmVM is null stops at the second check and returns (null, false).
		/// </summary>
		static (global::System.String @__ctx, bool @success) fno(global::Guillotine.ViewModels.FCFSConfirmViewModel source)
		{
			// ctx is declared as object so the one variable can hold each step's differently typed
			// value. Each step casts it back to the type expected at that level.
			var ctx = (object)source;
			if (source != null)
			{
				ctx = ((global::Guillotine.ViewModels.FCFSConfirmViewModel)ctx).FCFSPickupConfirmVM;
				if (ctx != null)
				{
					// The cast is to the type FCFSPickupConfirmViewModel declares for
					// RequestedPlayer. A value of any other runtime type would fail here with an
					// InvalidCastException rather than returning false.
					ctx = ((global::Guillotine.Shared.Models.FCFSPickupConfirmViewModel)ctx).RequestedPlayer;
					if (ctx != null)
					{
						return (((global::Guillotine.Shared.Models.FreeAgentForPickup)ctx).HeadshotImageUrl, true);
					}
				}
			}
			// Any null link in the chain lands here, giving (null, false).
			return default;
		}
		static object fnp(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source;
		/// <summary>
		/// fnq and fnr have no null checks: fnq needs a non-null source, and fnr also needs a
		/// non-null FCFSPickupConfirmVM. Otherwise the member access throws a
		/// NullReferenceException.
		/// </summary>
		static object fnq(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM;
		static object fnr(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM.RequestedPlayer;
		/// <summary>
		/// Reads the requested player's FullName, with the same null-guarded three steps as fno.
		/// </summary>
		static (global::System.String @__ctx, bool @success) fns(global::Guillotine.ViewModels.FCFSConfirmViewModel source)
		{
			var ctx = (object)source;
			if (source != null)
			{
				ctx = ((global::Guillotine.ViewModels.FCFSConfirmViewModel)ctx).FCFSPickupConfirmVM;
				if (ctx != null)
				{
					ctx = ((global::Guillotine.Shared.Models.FCFSPickupConfirmViewModel)ctx).RequestedPlayer;
					if (ctx != null)
					{
						return (((global::Guillotine.Shared.Models.FreeAgentForPickup)ctx).FullName, true);
					}
				}
			}
			return default;
		}
		static object fnt(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source;
		static object fnu(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM;
		static object fnv(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM.RequestedPlayer;
		/// <summary>
		/// Reads the requested player's PositionColor. Because Color is a struct, a broken path
		/// returns the default Color with false, not null.
		/// </summary>
		static (global::Xamarin.Forms.Color @__ctx, bool @success) fnw(global::Guillotine.ViewModels.FCFSConfirmViewModel source)
		{
			var ctx = (object)source;
			if (source != null)
			{
				ctx = ((global::Guillotine.ViewModels.FCFSConfirmViewModel)ctx).FCFSPickupConfirmVM;
				if (ctx != null)
				{
					ctx = ((global::Guillotine.Shared.Models.FCFSPickupConfirmViewModel)ctx).RequestedPlayer;
					if (ctx != null)
					{
						return (((global::Guillotine.Shared.Models.FreeAgentForPickup)ctx).PositionColor, true);
					}
				}
			}
			// The success flag is the only way to tell a missing player from one whose colour
			// happens to equal the default Color.
			return default;
		}
		static object fnx(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source;
		static object fny(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM;
		static object fnz(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM.RequestedPlayer;
		/// <summary>
		/// Reads the requested player's Position. fob writes the same property through the same
		/// path.
		/// </summary>
		static (global::System.String @__ctx, bool @success) foa(global::Guillotine.ViewModels.FCFSConfirmViewModel source)
		{
			var ctx = (object)source;
			if (source != null)
			{
				ctx = ((global::Guillotine.ViewModels.FCFSConfirmViewModel)ctx).FCFSPickupConfirmVM;
				if (ctx != null)
				{
					ctx = ((global::Guillotine.Shared.Models.FCFSPickupConfirmViewModel)ctx).RequestedPlayer;
					if (ctx != null)
					{
						return (((global::Guillotine.Shared.Models.FreeAgentForPickup)ctx).Position, true);
					}
				}
			}
			return default;
		}
		/// <summary>
		/// Writes value into RequestedPlayer.Position only when source, FCFSPickupConfirmVM and
		/// RequestedPlayer are all non-null. If any of them is null, the method returns without
		/// error and the value is dropped.
		/// </summary>
		static void fob(global::Guillotine.ViewModels.FCFSConfirmViewModel source, global::System.String value)
		{
			object ctx = source;
			if (source != null)
			{
				ctx = ((global::Guillotine.ViewModels.FCFSConfirmViewModel)ctx).FCFSPickupConfirmVM;
				if (ctx != null)
				{
					ctx = ((global::Guillotine.Shared.Models.FCFSPickupConfirmViewModel)ctx).RequestedPlayer;
					if (ctx != null)
					{
						((global::Guillotine.Shared.Models.FreeAgentForPickup)ctx).Position = value;
						// Exits right after the single assignment. Falling out of the nested ifs
						// without assigning is the silent no-op case.
						return;
					}
				}
			}
		}
		static object foc(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source;
		static object fod(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM;
		static object foe(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM.RequestedPlayer;
		/// <summary>
		/// Reads the requested player's NFLTeamLogoSourceFilename through the guarded three-step
		/// path.
		/// </summary>
		static (global::System.String @__ctx, bool @success) fof(global::Guillotine.ViewModels.FCFSConfirmViewModel source)
		{
			var ctx = (object)source;
			if (source != null)
			{
				ctx = ((global::Guillotine.ViewModels.FCFSConfirmViewModel)ctx).FCFSPickupConfirmVM;
				if (ctx != null)
				{
					ctx = ((global::Guillotine.Shared.Models.FCFSPickupConfirmViewModel)ctx).RequestedPlayer;
					if (ctx != null)
					{
						return (((global::Guillotine.Shared.Models.FreeAgentForPickup)ctx).NFLTeamLogoSourceFilename, true);
					}
				}
			}
			return default;
		}
		static object fog(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source;
		static object foh(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM;
		static object foi(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM.RequestedPlayer;
		/// <summary>
		/// Reads the requested player's HomeAwayIndicator. A broken path gives (null, false).
		/// </summary>
		static (global::System.String @__ctx, bool @success) foj(global::Guillotine.ViewModels.FCFSConfirmViewModel source)
		{
			var ctx = (object)source;
			if (source != null)
			{
				ctx = ((global::Guillotine.ViewModels.FCFSConfirmViewModel)ctx).FCFSPickupConfirmVM;
				if (ctx != null)
				{
					ctx = ((global::Guillotine.Shared.Models.FCFSPickupConfirmViewModel)ctx).RequestedPlayer;
					if (ctx != null)
					{
						return (((global::Guillotine.Shared.Models.FreeAgentForPickup)ctx).HomeAwayIndicator, true);
					}
				}
			}
			return default;
		}
		static object fok(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source;
		static object fol(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM;
		static object fom(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM.RequestedPlayer;
		/// <summary>
		/// Reads OpponentNFLTeamLogoSourceFilename, following the same pattern as the team-logo
		/// getter fof.
		/// </summary>
		static (global::System.String @__ctx, bool @success) fon(global::Guillotine.ViewModels.FCFSConfirmViewModel source)
		{
			var ctx = (object)source;
			if (source != null)
			{
				ctx = ((global::Guillotine.ViewModels.FCFSConfirmViewModel)ctx).FCFSPickupConfirmVM;
				if (ctx != null)
				{
					ctx = ((global::Guillotine.Shared.Models.FCFSPickupConfirmViewModel)ctx).RequestedPlayer;
					if (ctx != null)
					{
						return (((global::Guillotine.Shared.Models.FreeAgentForPickup)ctx).OpponentNFLTeamLogoSourceFilename, true);
					}
				}
			}
			return default;
		}
		static object foo(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source;
		static object fop(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM;
		static object foq(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM.RequestedPlayer;
		/// <summary>
		/// Reads HealthStatusImageSourceFilename from RequestedPlayer.
		/// </summary>
		static (global::System.String @__ctx, bool @success) fos(global::Guillotine.ViewModels.FCFSConfirmViewModel source)
		{
			var ctx = (object)source;
			if (source != null)
			{
				ctx = ((global::Guillotine.ViewModels.FCFSConfirmViewModel)ctx).FCFSPickupConfirmVM;
				if (ctx != null)
				{
					ctx = ((global::Guillotine.Shared.Models.FCFSPickupConfirmViewModel)ctx).RequestedPlayer;
					if (ctx != null)
					{
						return (((global::Guillotine.Shared.Models.FreeAgentForPickup)ctx).HealthStatusImageSourceFilename, true);
					}
				}
			}
			return default;
		}
		static object fot(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source;
		static object fou(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM;
		static object fov(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM.RequestedPlayer;
		/// <summary>
		/// Reads PlayerNewsImageSource, which is typed here as a string, from the requested player.
		/// </summary>
		static (global::System.String @__ctx, bool @success) fow(global::Guillotine.ViewModels.FCFSConfirmViewModel source)
		{
			var ctx = (object)source;
			if (source != null)
			{
				ctx = ((global::Guillotine.ViewModels.FCFSConfirmViewModel)ctx).FCFSPickupConfirmVM;
				if (ctx != null)
				{
					ctx = ((global::Guillotine.Shared.Models.FCFSPickupConfirmViewModel)ctx).RequestedPlayer;
					if (ctx != null)
					{
						return (((global::Guillotine.Shared.Models.FreeAgentForPickup)ctx).PlayerNewsImageSource, true);
					}
				}
			}
			return default;
		}
		static object fox(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source;
		static object foy(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM;
		static object foz(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM.RequestedPlayer;
		/// <summary>
		/// Reads LastWeekFP as a decimal. A broken path returns (0m, false), so a player who really
		/// scored 0 is told apart from a missing player only by the flag.
		/// </summary>
		static (global::System.Decimal @__ctx, bool @success) fpa(global::Guillotine.ViewModels.FCFSConfirmViewModel source)
		{
			var ctx = (object)source;
			if (source != null)
			{
				ctx = ((global::Guillotine.ViewModels.FCFSConfirmViewModel)ctx).FCFSPickupConfirmVM;
				if (ctx != null)
				{
					ctx = ((global::Guillotine.Shared.Models.FCFSPickupConfirmViewModel)ctx).RequestedPlayer;
					if (ctx != null)
					{
						return (((global::Guillotine.Shared.Models.FreeAgentForPickup)ctx).LastWeekFP, true);
					}
				}
			}
			return default;
		}
		/// <summary>
		/// Writes LastWeekFP under the same all-or-nothing rule as fob. It assigns only when
		/// source, FCFSPickupConfirmVM and RequestedPlayer are all present.
		/// </summary>
		static void fpb(global::Guillotine.ViewModels.FCFSConfirmViewModel source, global::System.Decimal value)
		{
			object ctx = source;
			if (source != null)
			{
				ctx = ((global::Guillotine.ViewModels.FCFSConfirmViewModel)ctx).FCFSPickupConfirmVM;
				if (ctx != null)
				{
					ctx = ((global::Guillotine.Shared.Models.FCFSPickupConfirmViewModel)ctx).RequestedPlayer;
					if (ctx != null)
					{
						((global::Guillotine.Shared.Models.FreeAgentForPickup)ctx).LastWeekFP = value;
						return;
					}
				}
			}
		}
		static object fpc(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source;
		static object fpd(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM;
		static object fpe(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM.RequestedPlayer;
		/// <summary>
		/// Reads AvgFP. As with LastWeekFP, the default on failure is (0m, false).
		/// </summary>
		static (global::System.Decimal @__ctx, bool @success) fpf(global::Guillotine.ViewModels.FCFSConfirmViewModel source)
		{
			var ctx = (object)source;
			if (source != null)
			{
				ctx = ((global::Guillotine.ViewModels.FCFSConfirmViewModel)ctx).FCFSPickupConfirmVM;
				if (ctx != null)
				{
					ctx = ((global::Guillotine.Shared.Models.FCFSPickupConfirmViewModel)ctx).RequestedPlayer;
					if (ctx != null)
					{
						return (((global::Guillotine.Shared.Models.FreeAgentForPickup)ctx).AvgFP, true);
					}
				}
			}
			return default;
		}
		/// <summary>
		/// Writes AvgFP when the full path exists and does nothing otherwise.
		/// </summary>
		static void fpg(global::Guillotine.ViewModels.FCFSConfirmViewModel source, global::System.Decimal value)
		{
			object ctx = source;
			if (source != null)
			{
				ctx = ((global::Guillotine.ViewModels.FCFSConfirmViewModel)ctx).FCFSPickupConfirmVM;
				if (ctx != null)
				{
					ctx = ((global::Guillotine.Shared.Models.FCFSPickupConfirmViewModel)ctx).RequestedPlayer;
					if (ctx != null)
					{
						((global::Guillotine.Shared.Models.FreeAgentForPickup)ctx).AvgFP = value;
						return;
					}
				}
			}
		}
		static object fph(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source;
		static object fpi(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM;
		static object fpj(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM.RequestedPlayer;
		/// <summary>
		/// Reads OwnedPercentageFormatted, a string already formatted on the player object, so no
		/// number conversion happens in this accessor.
		/// </summary>
		static (global::System.String @__ctx, bool @success) fpk(global::Guillotine.ViewModels.FCFSConfirmViewModel source)
		{
			var ctx = (object)source;
			if (source != null)
			{
				ctx = ((global::Guillotine.ViewModels.FCFSConfirmViewModel)ctx).FCFSPickupConfirmVM;
				if (ctx != null)
				{
					ctx = ((global::Guillotine.Shared.Models.FCFSPickupConfirmViewModel)ctx).RequestedPlayer;
					if (ctx != null)
					{
						return (((global::Guillotine.Shared.Models.FreeAgentForPickup)ctx).OwnedPercentageFormatted, true);
					}
				}
			}
			return default;
		}
		static object fpl(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source;
		static object fpm(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM;
		static object fpn(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM.RequestedPlayer;
		/// <summary>
		/// Reads ProjectedFantasyPoints as a decimal, returning (0m, false) when any link is
		/// missing.
		/// </summary>
		static (global::System.Decimal @__ctx, bool @success) fpo(global::Guillotine.ViewModels.FCFSConfirmViewModel source)
		{
			var ctx = (object)source;
			if (source != null)
			{
				ctx = ((global::Guillotine.ViewModels.FCFSConfirmViewModel)ctx).FCFSPickupConfirmVM;
				if (ctx != null)
				{
					ctx = ((global::Guillotine.Shared.Models.FCFSPickupConfirmViewModel)ctx).RequestedPlayer;
					if (ctx != null)
					{
						return (((global::Guillotine.Shared.Models.FreeAgentForPickup)ctx).ProjectedFantasyPoints, true);
					}
				}
			}
			return default;
		}
		/// <summary>
		/// Writes ProjectedFantasyPoints through the guarded path. A null RequestedPlayer means the
		/// value is dropped.
		/// </summary>
		static void fpp(global::Guillotine.ViewModels.FCFSConfirmViewModel source, global::System.Decimal value)
		{
			object ctx = source;
			if (source != null)
			{
				ctx = ((global::Guillotine.ViewModels.FCFSConfirmViewModel)ctx).FCFSPickupConfirmVM;
				if (ctx != null)
				{
					ctx = ((global::Guillotine.Shared.Models.FCFSPickupConfirmViewModel)ctx).RequestedPlayer;
					if (ctx != null)
					{
						((global::Guillotine.Shared.Models.FreeAgentForPickup)ctx).ProjectedFantasyPoints = value;
						return;
					}
				}
			}
		}
		static object fpq(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source;
		static object fpr(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM;
		static object fps(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM.RequestedPlayer;
		/// <summary>
		/// Reads ShowDropPlayer, which sits on FCFSPickupConfirmVM itself, so this path has only
		/// two steps. A broken path gives (false, false), which the success flag separates from a
		/// real false.
		/// </summary>
		static (global::System.Boolean @__ctx, bool @success) fpt(global::Guillotine.ViewModels.FCFSConfirmViewModel source)
		{
			var ctx = (object)source;
			if (source != null)
			{
				ctx = ((global::Guillotine.ViewModels.FCFSConfirmViewModel)ctx).FCFSPickupConfirmVM;
				if (ctx != null)
				{
					// No player step is taken here, so a null DropPlayer does not affect this
					// result.
					return (((global::Guillotine.Shared.Models.FCFSPickupConfirmViewModel)ctx).ShowDropPlayer, true);
				}
			}
			return default;
		}
		static object fpu(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source;
		static object fpv(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM;
		/// <summary>
		/// From here on the path's third step is DropPlayer instead of RequestedPlayer, and the
		/// cast is to RosteredPlayerViewModel. This getter reads the drop player's
		/// HeadshotImageUrl.
		/// </summary>
		static (global::System.String @__ctx, bool @success) fpw(global::Guillotine.ViewModels.FCFSConfirmViewModel source)
		{
			var ctx = (object)source;
			if (source != null)
			{
				ctx = ((global::Guillotine.ViewModels.FCFSConfirmViewModel)ctx).FCFSPickupConfirmVM;
				if (ctx != null)
				{
					ctx = ((global::Guillotine.Shared.Models.FCFSPickupConfirmViewModel)ctx).DropPlayer;
					if (ctx != null)
					{
						// This HeadshotImageUrl belongs to RosteredPlayerViewModel, a different
						// declaring type from the FreeAgentForPickup property of the same name
						// read in fno.
						return (((global::Guillotine.Shared.Models.RosteredPlayerViewModel)ctx).HeadshotImageUrl, true);
					}
				}
			}
			return default;
		}
		static object fpx(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source;
		static object fpy(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM;
		/// <summary>
		/// fpz dereferences FCFSPickupConfirmVM without a check, so both source and
		/// FCFSPickupConfirmVM must be non-null when it is called.
		/// </summary>
		static object fpz(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM.DropPlayer;
		/// <summary>
		/// Reads the drop player's FullName. A null DropPlayer, for example when no drop is
		/// involved, returns (null, false).
		/// </summary>
		static (global::System.String @__ctx, bool @success) fqa(global::Guillotine.ViewModels.FCFSConfirmViewModel source)
		{
			var ctx = (object)source;
			if (source != null)
			{
				ctx = ((global::Guillotine.ViewModels.FCFSConfirmViewModel)ctx).FCFSPickupConfirmVM;
				if (ctx != null)
				{
					ctx = ((global::Guillotine.Shared.Models.FCFSPickupConfirmViewModel)ctx).DropPlayer;
					if (ctx != null)
					{
						return (((global::Guillotine.Shared.Models.RosteredPlayerViewModel)ctx).FullName, true);
					}
				}
			}
			return default;
		}
		static object fqb(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source;
		static object fqc(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM;
		static object fqd(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM.DropPlayer;
		/// <summary>
		/// Reads the drop player's PositionColor, returning the default Color with false on a
		/// broken path.
		/// </summary>
		static (global::Xamarin.Forms.Color @__ctx, bool @success) fqe(global::Guillotine.ViewModels.FCFSConfirmViewModel source)
		{
			var ctx = (object)source;
			if (source != null)
			{
				ctx = ((global::Guillotine.ViewModels.FCFSConfirmViewModel)ctx).FCFSPickupConfirmVM;
				if (ctx != null)
				{
					ctx = ((global::Guillotine.Shared.Models.FCFSPickupConfirmViewModel)ctx).DropPlayer;
					if (ctx != null)
					{
						return (((global::Guillotine.Shared.Models.RosteredPlayerViewModel)ctx).PositionColor, true);
					}
				}
			}
			return default;
		}
		static object fqf(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source;
		static object fqg(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM;
		static object fqh(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM.DropPlayer;
		/// <summary>
		/// Reads the drop player's Position. fqj writes the same property.
		/// </summary>
		static (global::System.String @__ctx, bool @success) fqi(global::Guillotine.ViewModels.FCFSConfirmViewModel source)
		{
			var ctx = (object)source;
			if (source != null)
			{
				ctx = ((global::Guillotine.ViewModels.FCFSConfirmViewModel)ctx).FCFSPickupConfirmVM;
				if (ctx != null)
				{
					ctx = ((global::Guillotine.Shared.Models.FCFSPickupConfirmViewModel)ctx).DropPlayer;
					if (ctx != null)
					{
						return (((global::Guillotine.Shared.Models.RosteredPlayerViewModel)ctx).Position, true);
					}
				}
			}
			return default;
		}
		/// <summary>
		/// Writes DropPlayer.Position only when source, FCFSPickupConfirmVM and DropPlayer are all
		/// non-null. Otherwise it returns silently.
		/// </summary>
		static void fqj(global::Guillotine.ViewModels.FCFSConfirmViewModel source, global::System.String value)
		{
			object ctx = source;
			if (source != null)
			{
				ctx = ((global::Guillotine.ViewModels.FCFSConfirmViewModel)ctx).FCFSPickupConfirmVM;
				if (ctx != null)
				{
					ctx = ((global::Guillotine.Shared.Models.FCFSPickupConfirmViewModel)ctx).DropPlayer;
					if (ctx != null)
					{
						((global::Guillotine.Shared.Models.RosteredPlayerViewModel)ctx).Position = value;
						return;
					}
				}
			}
		}
		static object fqk(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source;
		static object fql(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM;
		static object fqm(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM.DropPlayer;
		/// <summary>
		/// Reads the drop player's NFLTeamLogoSourceFilename through the guarded three-step path.
		/// </summary>
		static (global::System.String @__ctx, bool @success) fqn(global::Guillotine.ViewModels.FCFSConfirmViewModel source)
		{
			var ctx = (object)source;
			if (source != null)
			{
				ctx = ((global::Guillotine.ViewModels.FCFSConfirmViewModel)ctx).FCFSPickupConfirmVM;
				if (ctx != null)
				{
					ctx = ((global::Guillotine.Shared.Models.FCFSPickupConfirmViewModel)ctx).DropPlayer;
					if (ctx != null)
					{
						return (((global::Guillotine.Shared.Models.RosteredPlayerViewModel)ctx).NFLTeamLogoSourceFilename, true);
					}
				}
			}
			return default;
		}
		static object fqo(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source;
		static object fqp(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM;
		static object fqq(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM.DropPlayer;
		/// <summary>
		/// Reads the drop player's HomeAwayIndicator, mirroring foj for the requested player.
		/// </summary>
		static (global::System.String @__ctx, bool @success) fqr(global::Guillotine.ViewModels.FCFSConfirmViewModel source)
		{
			var ctx = (object)source;
			if (source != null)
			{
				ctx = ((global::Guillotine.ViewModels.FCFSConfirmViewModel)ctx).FCFSPickupConfirmVM;
				if (ctx != null)
				{
					ctx = ((global::Guillotine.Shared.Models.FCFSPickupConfirmViewModel)ctx).DropPlayer;
					if (ctx != null)
					{
						return (((global::Guillotine.Shared.Models.RosteredPlayerViewModel)ctx).HomeAwayIndicator, true);
					}
				}
			}
			return default;
		}
		/// <summary>
		/// These last three unguarded functions return source, its FCFSPickupConfirmVM and its
		/// DropPlayer. As with the earlier sets, each deeper one needs every earlier step to be
		/// non-null.
		/// </summary>
		static object fqs(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source;
		static object fqt(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM;
		static object fqu(global::Guillotine.ViewModels.FCFSConfirmViewModel source) => source.FCFSPickupConfirmVM.DropPlayer;
    }
}
