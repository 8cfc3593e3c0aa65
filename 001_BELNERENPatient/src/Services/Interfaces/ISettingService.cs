namespace BELNEREN.Patient.Services.Interfaces {
	/// <summary>
	/// Describes the functionality of the settings data providing.
	/// </summary>
	public interface ISettingService {
		/// <summary>
		/// Gets or sets the email.
		/// </summary>
		/// <value>The email.</value>
		string Email { get; set; }

		/// <summary>
		/// Gets or sets the fingerprint pesel.
		/// </summary>
		/// <value>The fingerprint pesel.</value>
		string FingerPesel { get; set; }

		/// <summary>
		/// Gets or sets the logged user identifier.
		/// </summary>
		/// <value>The logged user identifier.</value>
		int LoggedUserID { get; set; }

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		string Name { get; set; }

		/// <summary>
		/// Gets or sets the first name of the parent.
		/// </summary>
		/// <value>The first name of the parent.</value>
		string ParentFirstName { get; set; }

		/// <summary>
		/// Gets or sets the last name of the parent.
		/// </summary>
		/// <value>The last name of the parent.</value>
		string ParentLastName { get; set; }

		/// <summary>
		/// Gets or sets the parent pesel.
		/// </summary>
		/// <value>The parent pesel.</value>
		string ParentPesel { get; set; }

		/// <summary>
		/// Gets or sets the pesel.
		/// </summary>
		/// <value>The pesel.</value>
		string Pesel { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="T:BELNEREN.Patient.Services.Interfaces.ISettingService"/> subaccount.
		/// </summary>
		/// <value><c>true</c> if subaccount; otherwise, <c>false</c>.</value>
		bool Subaccount { get; set; }

		/// <summary>
		/// Gets or sets the token.
		/// </summary>
		/// <value>The token.</value>
		string Token { get; set; }

		/// <summary>
		/// The clinic server's, the directions service's and the current-version file's base addresses.
		/// </summary>
		string ServerUrl { get; set; }
		string DirectionsUrl { get; set; }
		string VersionUrl { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="T:BELNEREN.Patient.Services.Interfaces.ISettingService"/> verified.
		/// </summary>
		/// <value><c>true</c> if verified; otherwise, <c>false</c>.</value>
		bool verified { get; set; }

		/// <summary>
		/// Clear this instance.
		/// </summary>
		void Clear();

	}
}
