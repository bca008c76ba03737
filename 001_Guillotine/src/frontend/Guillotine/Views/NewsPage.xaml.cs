/*
 * Builds one view per news article: a stack of image, title, author and timestamp bound to the
 * article, where tapping the image or title runs the page's open-article command with the
 * article's uri.
 */
using Guillotine.Shared.Models;
using Xamarin.Forms;

namespace Guillotine.Views;

public partial class NewsPage : ContentPage
{
	private DataTemplate CreateArticleTemplate()
	{
		// The factory runs for each item the template is applied to, so every article gets its own
		// views and tap recognizers.
		return new DataTemplate(() =>
		{
			var image = new Image { Aspect = Aspect.AspectFill };
			image.SetBinding(Image.SourceProperty, nameof(TortaFenContentArticle.image));
			var imageTap = new TapGestureRecognizer();
			// The source is the page, so the path finds the command on the page's BindingContext
			// rather than on the article bound to the item.
			imageTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OpenArticleCommand", source: this));
			// No source is given, so uri is read from this item's article.
			imageTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, nameof(TortaFenContentArticle.uri));
			image.GestureRecognizers.Add(imageTap);

			var title = new Label { FontAttributes = FontAttributes.Bold };
			title.SetBinding(Label.TextProperty, nameof(TortaFenContentArticle.title));
			var titleTap = new TapGestureRecognizer();
			titleTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OpenArticleCommand", source: this));
			titleTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, nameof(TortaFenContentArticle.uri));
			title.GestureRecognizers.Add(titleTap);

			var author = new Label();
			author.SetBinding(Label.TextProperty, nameof(TortaFenContentArticle.author));

			var timestamp = new Label();
			timestamp.SetBinding(Label.TextProperty, nameof(TortaFenContentArticle.timestamp));

			return new StackLayout
			{
				Children = { image, title, author, timestamp }
			};
		});
	}
}
