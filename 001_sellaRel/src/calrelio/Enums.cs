namespace sellaRel.calrelio
{
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.torbera.com/api/Apollo/")]
    public enum AuthenticationResultEnum
    {
        
        None,
        
        Success,
        
        CantFindUser,
        
        IncorrectPassword,
        
        ExternalAuthServerDown,
        
        InvalidUserID,
        
        LoginDisabled,
        
        VersionAccessDenied,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://webservice.torbera.com/api/Apollo/")]
    public enum IntgVendor
    {
        
        None,
        
        InfoTrac,
        
        EBSCOHost,
        
        SIRS,
        
        Facts_On_File,
        
        EncyclopediaBritannica,
        
        OxfordUniversityPress,
        
        Infosnap_DS_RE,
        
        Infosnap_DS_EE,
        
        Schedule_Star,
        
        Leauge_Minder,
        
        School_Dude,
        
        PickATime,
        
        GleeWorks,
        
        AlertNow,
        
        Digication,
        
        _2Unify,
        
        StratfordNetsuite,
        
        SeniorSystems,
        
        WilsonWeb,
        
        CQPress,
        
        ColumbiaUniversityPress,
        
        AccessScience,
        
        Accessible,
        
        UserVoice,
        
        TeenHealth,
        
        CIAO,
        
        ELibrary,
        
        CultureGrams,
        
        NewBookPopSci,
        
        LandsAndPeople,
        
        AmericaTheBeautiful,
        
        NewBookKnowledge,
        
        GrolierCumbre,
        
        GrolierMultimedia,
        
        EncylopediaAmericana,
        
        APImages,
        
        ABC_CLIO,
        
        WorldBook,
        
        SelveTo,
        
        iPodium,
        
        inRESONANCE,
        
        ActiveDirectory,
        
        NovelleDirectory,
        
        OpenDirectory,
        
        Moodle,
        
        OxfordEnglishDictionary,
        
        InfosnapEnrollment,
        
        Naviance,
        
        Aperture,
        
        LightRoom,
        
        Picassa,
        
        iPhoto,
        
        FacebookFanPage,
        
        Exchange,
        
        Veracross,
        
        PCR,
        
        NetDirectories,
        
        Wikispaces,
        
        Wordpress,
        
        WebServiceApi,
        
        Domino,
        
        Brightcove,
        
        GoogleApps,
        
        MagnusHealth,
        
        SchoolVolunteer,
        
        FireSign,
        
        Evertrue,
        
        PTCWizard,
        
        ProofGroup,
        
        CareFlow,
        
        Connect5,
        
        Vidigami,
        
        GoogleCalendar,
        
        FACTS,
        
        TestVendorSucceed,
        
        TestVendorFail,
    }
}
