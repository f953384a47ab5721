/*
 * Holds one social-network user's profile as plain settable strings plus four profile-image
 * textures, with no validation or logic of its own. A network wrapper creates an instance, fills
 * whichever fields its service returns and hands it out through getUserData. Fields it never sets
 * keep their defaults. ToString gives a multi-line text dump for logging.
 */
using UnityEngine;

namespace Tools.SNS
{
	public class SnsUserData
	{
		/// <summary>
		/// Every string field starts as string.Empty, not null, so callers and ToString see empty
		/// text for any field the filling code leaves unset.
		/// </summary>
		private string m_id = string.Empty;
		private string m_name = string.Empty;
		private string m_firstName = string.Empty;
		private string m_lastName = string.Empty;
		private string m_userName = string.Empty;
		private string m_profileUrl = string.Empty;
		private string m_email = string.Empty;
		private string m_location = string.Empty;
		private string m_locale = string.Empty;
		private string m_rawJson = string.Empty;
		private string m_birthday = string.Empty;
		private string m_gender = string.Empty;

		/// <summary>
		/// The image fields default to null; the Twitter wrapper writes the same loaded texture
		/// into all four once the profile image arrives.
		/// </summary>
		private Texture2D m_userImageSmall;
		private Texture2D m_userImageNormal;
		private Texture2D m_userImageLarge;
		private Texture2D m_userImageSquare;

		/*==========================================================================================
		GETTERS / SETTERS
		==========================================================================================*/
		public string Id
		{
			set { m_id = value; }
			get { return m_id; }
		}

		public string Name
		{
			set { m_name = value; }
			get { return m_name; }
		}

		public string FirstName
		{
			set { m_firstName = value; }
			get { return m_firstName; }
		}

		public string LastName
		{
			set { m_lastName = value; }
			get { return m_lastName; }
		}

		public string UserName
		{
			set { m_userName = value; }
			get { return m_userName; }
		}

		public Texture2D UserImageSmall
		{
			set { m_userImageSmall = value; }
			get { return m_userImageSmall; }
		}

		public Texture2D UserImageNormal
		{
			set { m_userImageNormal = value; }
			get { return m_userImageNormal; }
		}

		public Texture2D UserImageLarge
		{
			set { m_userImageLarge = value; }
			get { return m_userImageLarge; }
		}

		public Texture2D UserImageSquare
		{
			set { m_userImageSquare = value; }
			get { return m_userImageSquare; }
		}

		public string ProfileUrl
		{
			set { m_profileUrl = value; }
			get { return m_profileUrl; }
		}

		public string Email
		{
			set { m_email = value; }
			get { return m_email; }
		}

		public string Location
		{
			set { m_location = value; }
			get { return m_location; }
		}

		public string Locale
		{
			set { m_locale = value; }
			get { return m_locale; }
		}

		public string RawJson
		{
			set { m_rawJson = value; }
			get { return m_rawJson; }
		}

		public string Birthday
		{
			set { m_birthday = value; }
			get { return m_birthday; }
		}

		public string Gender
		{
			set { m_gender = value; }
			get { return m_gender; }
		}

		/*==========================================================================================
		PUBLIC METHODS
		==========================================================================================*/
		public override string ToString()
		{
			// Prints eleven fields as "Name = value" lines joined by newlines, leaving out RawJson
			// and the four textures; an unset field shows as "Gender = " with nothing after it.
			return string.Format( "Id = {0}\nName = {1}\nFirstName = {2}\nLastName = {3}\nUserName = {4}\nProfileUrl = {5}\nEmail = {6}\nLocation = {7}\nLocale = {8}\nBirthday = {9}\nGender = {10}",
				Id, Name, FirstName, LastName, UserName, ProfileUrl, Email, Location, Locale, Birthday, Gender);
		}
	}
}
