namespace BELNEREN.Patient.Resources {
    using System.Reflection;
    
    
    /// <summary>
    ///   Klasa zasobów ze zlokalizowanymi parametrami itp.
    /// </summary>
    // Ta klasa została wygenerowana automatycznie za pomocą narzędzia StronglyTypedResourceBuilder
    // klasa za pomocą narzędzia takiego jak ResGen lub Visual Studio.
    // Aby dodać lub usunąć członka, edytuj plik, a następnie ponownie uruchom narzędzie ResGen
    // z opcją /str lub ponownie utwórz projekt VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AppResources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources() {
        }
        
        /// <summary>
        ///   Zwraca buforowane wystąpienie ResourceManager używane przez tę klasę.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("NorneTra.Resources.AppResources", typeof(AppResources).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Przesłania właściwość CurrentUICulture bieżącego wątku dla wszystkich
        ///   przypadków przeszukiwania zasobów za pomocą tej klasy zasobów wzmacnianych.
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
        
        internal static string RegisterAgreement1 {
            get {
                return ResourceManager.GetString("RegisterAgreement1", resourceCulture);
            }
        }
        
        internal static string RegisterAgreement2 {
            get {
                return ResourceManager.GetString("RegisterAgreement2", resourceCulture);
            }
        }
        
        internal static string RegisterAgreement3 {
            get {
                return ResourceManager.GetString("RegisterAgreement3", resourceCulture);
            }
        }
        
        internal static string RegisterAgreement4 {
            get {
                return ResourceManager.GetString("RegisterAgreement4", resourceCulture);
            }
        }
        
        internal static string ContractGeneralProvisionTitle {
            get {
                return ResourceManager.GetString("ContractGeneralProvisionTitle", resourceCulture);
            }
        }
        
        internal static string ContractGeneralProvision {
            get {
                return ResourceManager.GetString("ContractGeneralProvision", resourceCulture);
            }
        }
        
        internal static string ContractDefinitionsTitle {
            get {
                return ResourceManager.GetString("ContractDefinitionsTitle", resourceCulture);
            }
        }
        
        internal static string ContractAdministratorDefinition {
            get {
                return ResourceManager.GetString("ContractAdministratorDefinition", resourceCulture);
            }
        }
        
        internal static string ContractAccountDefinition {
            get {
                return ResourceManager.GetString("ContractAccountDefinition", resourceCulture);
            }
        }
        
        internal static string ContractBelnerenDefinition {
            get {
                return ResourceManager.GetString("ContractBelnerenDefinition", resourceCulture);
            }
        }
        
        internal static string ContractPatientDefinition {
            get {
                return ResourceManager.GetString("ContractPatientDefinition", resourceCulture);
            }
        }
        
        internal static string ContractAccessDefinition {
            get {
                return ResourceManager.GetString("ContractAccessDefinition", resourceCulture);
            }
        }
        
        internal static string ContractBelnerenBranchesDefinition {
            get {
                return ResourceManager.GetString("ContractBelnerenBranchesDefinition", resourceCulture);
            }
        }
        
        internal static string ContractPortalDefinition {
            get {
                return ResourceManager.GetString("ContractPortalDefinition", resourceCulture);
            }
        }
        
        internal static string ContractServiceDefinition {
            get {
                return ResourceManager.GetString("ContractServiceDefinition", resourceCulture);
            }
        }
        
        internal static string ContractOfferDefinition {
            get {
                return ResourceManager.GetString("ContractOfferDefinition", resourceCulture);
            }
        }
        
        internal static string ContractTermsOfUseDefinition {
            get {
                return ResourceManager.GetString("ContractTermsOfUseDefinition", resourceCulture);
            }
        }
        
        internal static string ContractGeneralConditionsTitle {
            get {
                return ResourceManager.GetString("ContractGeneralConditionsTitle", resourceCulture);
            }
        }
        
        internal static string ContractGeneralCondition1 {
            get {
                return ResourceManager.GetString("ContractGeneralCondition1", resourceCulture);
            }
        }
        
        internal static string ContractGeneralCondition2 {
            get {
                return ResourceManager.GetString("ContractGeneralCondition2", resourceCulture);
            }
        }
        
        internal static string ContractGeneralCondition3 {
            get {
                return ResourceManager.GetString("ContractGeneralCondition3", resourceCulture);
            }
        }
        
        internal static string ContractGeneralCondition4 {
            get {
                return ResourceManager.GetString("ContractGeneralCondition4", resourceCulture);
            }
        }
        
        internal static string ContractGeneralCondition5 {
            get {
                return ResourceManager.GetString("ContractGeneralCondition5", resourceCulture);
            }
        }
        
        internal static string ContractGeneralCondition6 {
            get {
                return ResourceManager.GetString("ContractGeneralCondition6", resourceCulture);
            }
        }
        
        internal static string ContractGeneralCondition7 {
            get {
                return ResourceManager.GetString("ContractGeneralCondition7", resourceCulture);
            }
        }
        
        internal static string ContractGeneralCondition8 {
            get {
                return ResourceManager.GetString("ContractGeneralCondition8", resourceCulture);
            }
        }
        
        internal static string ContractGeneralCondition9 {
            get {
                return ResourceManager.GetString("ContractGeneralCondition9", resourceCulture);
            }
        }
        
        internal static string ContractGeneralCondition10 {
            get {
                return ResourceManager.GetString("ContractGeneralCondition10", resourceCulture);
            }
        }
        
        internal static string ContractGeneralCondition11 {
            get {
                return ResourceManager.GetString("ContractGeneralCondition11", resourceCulture);
            }
        }
        
        internal static string ContractGeneralCondition12 {
            get {
                return ResourceManager.GetString("ContractGeneralCondition12", resourceCulture);
            }
        }
        
        internal static string ContractGeneralCondition13 {
            get {
                return ResourceManager.GetString("ContractGeneralCondition13", resourceCulture);
            }
        }
        
        internal static string ContractGeneralCondition14 {
            get {
                return ResourceManager.GetString("ContractGeneralCondition14", resourceCulture);
            }
        }
        
        internal static string ContractAccessToPortalTitle1 {
            get {
                return ResourceManager.GetString("ContractAccessToPortalTitle1", resourceCulture);
            }
        }
        
        internal static string ContractAccessToPortalTitle2 {
            get {
                return ResourceManager.GetString("ContractAccessToPortalTitle2", resourceCulture);
            }
        }
        
        internal static string ContractAccessToPortal1 {
            get {
                return ResourceManager.GetString("ContractAccessToPortal1", resourceCulture);
            }
        }
        
        internal static string ContractAccessToPortal2 {
            get {
                return ResourceManager.GetString("ContractAccessToPortal2", resourceCulture);
            }
        }
        
        internal static string ContractAccessToFullPortalTitle2 {
            get {
                return ResourceManager.GetString("ContractAccessToFullPortalTitle2", resourceCulture);
            }
        }
        
        internal static string ContractAccessToFullPortal1 {
            get {
                return ResourceManager.GetString("ContractAccessToFullPortal1", resourceCulture);
            }
        }
        
        internal static string ContractAccessToFullPortal2 {
            get {
                return ResourceManager.GetString("ContractAccessToFullPortal2", resourceCulture);
            }
        }
        
        internal static string ContractAccessToFullPortal3 {
            get {
                return ResourceManager.GetString("ContractAccessToFullPortal3", resourceCulture);
            }
        }
        
        internal static string ContractAccessToFullPortal4 {
            get {
                return ResourceManager.GetString("ContractAccessToFullPortal4", resourceCulture);
            }
        }
        
        internal static string ContractAccessToFullPortal5 {
            get {
                return ResourceManager.GetString("ContractAccessToFullPortal5", resourceCulture);
            }
        }
        
        internal static string ContractAccessToFullPortal6 {
            get {
                return ResourceManager.GetString("ContractAccessToFullPortal6", resourceCulture);
            }
        }
        
        internal static string ContractTechnicalReqTitle {
            get {
                return ResourceManager.GetString("ContractTechnicalReqTitle", resourceCulture);
            }
        }
        
        internal static string ContractTechnicalReq1 {
            get {
                return ResourceManager.GetString("ContractTechnicalReq1", resourceCulture);
            }
        }
        
        internal static string ContractTechnicalReq2 {
            get {
                return ResourceManager.GetString("ContractTechnicalReq2", resourceCulture);
            }
        }
        
        internal static string ContractTechnicalReq3 {
            get {
                return ResourceManager.GetString("ContractTechnicalReq3", resourceCulture);
            }
        }
        
        internal static string ContractTechnicalReq4 {
            get {
                return ResourceManager.GetString("ContractTechnicalReq4", resourceCulture);
            }
        }
        
        internal static string ContractPersonalData {
            get {
                return ResourceManager.GetString("ContractPersonalData", resourceCulture);
            }
        }
        
        internal static string ContractPersonalData1 {
            get {
                return ResourceManager.GetString("ContractPersonalData1", resourceCulture);
            }
        }
        
        internal static string ContractPersonalData2 {
            get {
                return ResourceManager.GetString("ContractPersonalData2", resourceCulture);
            }
        }
        
        internal static string ContractComplaints {
            get {
                return ResourceManager.GetString("ContractComplaints", resourceCulture);
            }
        }
        
        internal static string ContractComplaints1 {
            get {
                return ResourceManager.GetString("ContractComplaints1", resourceCulture);
            }
        }
        
        internal static string ContractComplaints2 {
            get {
                return ResourceManager.GetString("ContractComplaints2", resourceCulture);
            }
        }
        
        internal static string ContractConclusionTitle {
            get {
                return ResourceManager.GetString("ContractConclusionTitle", resourceCulture);
            }
        }
        
        internal static string ContractConclusion1 {
            get {
                return ResourceManager.GetString("ContractConclusion1", resourceCulture);
            }
        }
        
        internal static string ContractConclusion2 {
            get {
                return ResourceManager.GetString("ContractConclusion2", resourceCulture);
            }
        }
        
        internal static string ContractConclusion3 {
            get {
                return ResourceManager.GetString("ContractConclusion3", resourceCulture);
            }
        }
        
        internal static string ContractConclusion4 {
            get {
                return ResourceManager.GetString("ContractConclusion4", resourceCulture);
            }
        }
        
        internal static string ContractFinalTitle {
            get {
                return ResourceManager.GetString("ContractFinalTitle", resourceCulture);
            }
        }
        
        internal static string ContractFinal1 {
            get {
                return ResourceManager.GetString("ContractFinal1", resourceCulture);
            }
        }
        
        internal static string ContractFinal2 {
            get {
                return ResourceManager.GetString("ContractFinal2", resourceCulture);
            }
        }
        
        internal static string ContractFinal3 {
            get {
                return ResourceManager.GetString("ContractFinal3", resourceCulture);
            }
        }
        
        internal static string ContractFinal4 {
            get {
                return ResourceManager.GetString("ContractFinal4", resourceCulture);
            }
        }
   }
}
