/*
 * View models for league message boards carry either a list of messages or one thread, plus two
 * flags that choose the board's title and text color. In a zombie league the viewer's side picks
 * the title, and only a zombie viewer gets the alternate color. Message and MessageReply add
 * bracketed team-name labels, and Message adds a post count.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Guillotine.Shared.Models
{
	public class LeagueMessagesVM
	{
		public bool ZombieLeague { get; set; }
		public bool ViewingTeamIsZombie { get; set; }
		public List<Message> Messages { get; set; }

		/// <summary>
		/// Outside a zombie league the title is always "Message Board"; inside one,
		/// ViewingTeamIsZombie selects the zombie or the human board title.
		/// </summary>
		public string MessageBoardTitle
		{
			get
			{
				if( this.ZombieLeague )
				{
					if( !this.ViewingTeamIsZombie )
						return "Humans' Message Board";
					else
						return "Zombies' Message Board";
				}
				return "Message Board";
			}
		}

		/// <summary>
		/// Returns a hex string. It is Navy's by default and is replaced by a fixed hex value only
		/// when both flags are true, so a viewer flagged as zombie in a non-zombie league still
		/// gets Navy.
		/// </summary>
		public string MessageBoardTextColor
		{
			get
			{
				string color = ( Color.Navy ).GetHexString();
				if( this.ZombieLeague && this.ViewingTeamIsZombie )
					color = "#70c947";

				return color;
			}
		}

		/// <summary>
		/// Both flags start false and the list starts empty, giving the plain board until a caller
		/// sets them.
		/// </summary>
		public LeagueMessagesVM()
		{
			this.ZombieLeague = false;
			this.ViewingTeamIsZombie = false;
			this.Messages = new List<Message>();
		}
	}

	/// <summary>
	/// There is no constructor, so Replies and OpeningMessage stay null until assigned.
	/// </summary>
	public class LeagueMessageThreadVM
	{
		public bool ZombieLeague { get; set; }
		public bool ViewingTeamIsZombie { get; set; }
		public Message OpeningMessage { get; set; }
		public List<MessageReply> Replies { get; set; }

		public string MessageBoardTitle
		{
			get
			{
				if( this.ZombieLeague )
				{
					if( !this.ViewingTeamIsZombie )
						return "Humans' Message Board";
					else
						return "Zombies' Message Board";
				}
				return "Message Board";
			}
		}

		public string MessageBoardTextColor
		{
			get
			{
				string color = ( Color.Navy ).GetHexString();
				if( this.ZombieLeague && this.ViewingTeamIsZombie )
					color = "#70c947";

				return color;
			}
		}
	}

	public class Message
	{
		public int AuthorSiteUserID { get; set; }
		public int AuthorTeamID { get; set; }
		public string AuthorTeamName { get; set; }
		public int RecipientTeamID { get; set; }
		public int MessageID { get; set; }
		public string MessageAuthor { get; set; }
		public string MessageTopic { get; set; }
		public string MessageBody { get; set; }
		public DateTime MessageDate { get; set; }
		public string TeamNameLabel { get { return "[" + this.AuthorTeamName + "]: "; } }
		public int NumReplies { get; set; }
        /// <summary>
        /// Counts the opening message plus its replies, so 4 replies give 5 posts.
        /// </summary>
        public int NumPosts { get { return NumReplies + 1; } }  // App uses NumPosts on mobile.
	}

	public class MessageReply
	{
		public int MessageID { get; set; }
		public string Author { get; set; }
		public string ReplyBody { get; set; }
		public DateTime ReplyDate { get; set; }
		public int AuthorSiteUserID { get; set; }
		public int AuthorTeamID { get; set; }
		public string AuthorTeamName { get; set; }
		public int RecipientTeamID { get; set; }
		public string AuthorTeamNameLabel { get { return "[" + this.AuthorTeamName + "]: "; } }
	}
}
