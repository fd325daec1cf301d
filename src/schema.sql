-- The tables that the library reads, with the columns that its SQL names.
create schema if not exists dbo;

create table dbo.Sys_Dept (
    BiaoShi bigint primary key,
    Dept_Code varchar(50) not null,
    Dept_Name varchar(100)
);

create table dbo.Sys_User (
    BiaoShi bigint primary key,
    JieDianBiaoShi bigint,
    User_Name varchar(100),
    Dept_Code varchar(50)
);

create table dbo.DW_RenYuanLieBiao (
    BiaoShi bigint primary key,
    RenYuanMingCheng varchar(100)
);

create table dbo.DW_JiGouFenLei (
    JieDianBiaoShi bigint primary key,
    BiaoShi bigint,
    MingCheng varchar(100),
    YiJiDanWeiBiaoShi bigint,
    ErJiDanWeiBiaoShi bigint,
    SanJiDanWeiBiaoShi bigint,
    SiJiDanWeiBiaoShi bigint,
    WuJiDanWeiBiaoShi bigint,
    LiuJiDanWeiBiaoShi bigint,
    YiJiDanWeiJieDianBiaoShi bigint,
    ErJiDanWeiJieDianBiaoShi bigint,
    SanJiDanWeiJieDianBiaoShi bigint,
    SiJiDanWeiJieDianBiaoShi bigint,
    WuJiDanWeiJieDianBiaoShi bigint,
    LiuJiDanWeiJieDianBiaoShi bigint,
    ZuJieDianBiaoShi bigint,
    CiXu integer
);
