namespace Quanotra.Pain.Converter.Resources
{

	/// <summary>
	///   Une classe de ressource fortement typée pour la recherche de chaînes localalisées, etc.
	/// </summary>
	// Cette classe a été générée automatiquement par la classe StronglyTypedResourceBuilder
	// à l'aide d'un outil, tel que ResGen ou Visual Studio.
	// Pour ajouter ou supprimer un membre, modifiez votre fichier .ResX, puis réexécutez ResGen
	// avec l'option /str ou régénérez votre projet VS.
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
	internal class Texts {
		
		private static global::System.Resources.ResourceManager resourceMan;
		
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal Texts() {
		}
		
		/// <summary>
		///   Retourne l'instance ResourceManager mise en cache utilisée par cette classe.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceMan, null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Quanotra.Pain.Converter.Resources.Texts", typeof(Texts).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		/// <summary>
		///   Remplace la propriété CurrentUICulture du thread actuel pour toutes
		///   les recherches de ressources à l'aide de cette classe de ressource fortement typée.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture {
			get {
				return resourceCulture;
			}
			set {
				resourceCulture = value;
			}
		}
		
		/// <summary>
		///   Recherche une chaîne localisée semblable à Erreur lors de la conversion des données..
		/// </summary>
		internal static string ErrorDataConversion {
			get {
				return ResourceManager.GetString("ErrorDataConversion", resourceCulture);
			}
		}
		
		/// <summary>
		///   Recherche une chaîne localisée semblable à Le fichier d&apos;entrée n&apos;existe pas..
		/// </summary>
		internal static string ErrorInputFileDoesNotExists {
			get {
				return ResourceManager.GetString("ErrorInputFileDoesNotExists", resourceCulture);
			}
		}
		
		/// <summary>
		///   Recherche une chaîne localisée semblable à Une erreur est survenue : {0}.
		/// </summary>
		internal static string ErrorOccured {
			get {
				return ResourceManager.GetString("ErrorOccured", resourceCulture);
			}
		}
		
		/// <summary>
		///   Recherche une chaîne localisée semblable à Erreur lors de la lecture du fichier d&apos;entrée..
		/// </summary>
		internal static string ErrorParseInputFile {
			get {
				return ResourceManager.GetString("ErrorParseInputFile", resourceCulture);
			}
		}
		
		/// <summary>
		///   Recherche une chaîne localisée semblable à Erreur lors de la lecture du type de fichier d&apos;entrée..
		/// </summary>
		internal static string ErrorParseInputFileType {
			get {
				return ResourceManager.GetString("ErrorParseInputFileType", resourceCulture);
			}
		}
		
		/// <summary>
		///   Recherche une chaîne localisée semblable à Erreur lors de la lecture de la langue..
		/// </summary>
		internal static string ErrorParseLangage {
			get {
				return ResourceManager.GetString("ErrorParseLangage", resourceCulture);
			}
		}
		
		/// <summary>
		///   Recherche une chaîne localisée semblable à Erreur lors de la lecture du numéro d&apos;identification..
		/// </summary>
		internal static string ErrorParseMessageIdentification {
			get {
				return ResourceManager.GetString("ErrorParseMessageIdentification", resourceCulture);
			}
		}
		
		/// <summary>
		///   Recherche une chaîne localisée semblable à Erreur lors de la lecture du fichier de sortie, le chemin est invalide ..
		/// </summary>
		internal static string ErrorParseOutputFile {
			get {
				return ResourceManager.GetString("ErrorParseOutputFile", resourceCulture);
			}
		}
		
		/// <summary>
		///   Recherche une chaîne localisée semblable à Erreur lors de la lecture du nom de l&apos;expéditeur.
		/// </summary>
		internal static string ErrorParseSenderName {
			get {
				return ResourceManager.GetString("ErrorParseSenderName", resourceCulture);
			}
		}
		
		/// <summary>
		///   Recherche une chaîne localisée semblable à Erreur lors de la lecture du nom du logiciel ..
		/// </summary>
		internal static string ErrorParseSoftwareName {
			get {
				return ResourceManager.GetString("ErrorParseSoftwareName", resourceCulture);
			}
		}
		
		/// <summary>
		///   Recherche une chaîne localisée semblable à Erreur lors de la lecture du nom de la version..
		/// </summary>
		internal static string ErrorParseSoftwareVersion {
			get {
				return ResourceManager.GetString("ErrorParseSoftwareVersion", resourceCulture);
			}
		}
		
		/// <summary>
		///   Recherche une chaîne localisée semblable à Erreur lors de l&apos;écriture du fichier Pain..
		/// </summary>
		internal static string ErrorWritePainFile {
			get {
				return ResourceManager.GetString("ErrorWritePainFile", resourceCulture);
			}
		}

		/// <summary>
		///   Recherche une chaîne localisée semblable à Le logiciel a rencontré une erreur. 
		///	\nVeuillez consulter les fichiers log pour plus de détails..
		/// </summary>
		internal static string ErrorLogFailure {
			get {
				return ResourceManager.GetString("ErrorLogFailure", resourceCulture);
			}
		}
	}
}
