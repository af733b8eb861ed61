; Inno Setup script the program rewrites for each EXE package.
[Setup]
AppName=Driver
AppVersion=1.0
AppPublisher=
VersionInfoProductName=Driver
DefaultDirName={sd}\Drivers
OutputDir=Output
OutputBaseFilename=setup
ArchitecturesAllowed=
ArchitecturesInstallIn64BitMode=
[LangOptions]
LanguageID=$0009
RightToLeft=no
[Languages]
[Files]
[Run]
